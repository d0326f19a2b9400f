using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using nmMain;
using nmMUI;
using nmProjInfo;
using nmSharedConst;
using Tests;
using Xunit;

// The runs of the main program (optimization, parametric study, stop) on a project it opens:
// each reaches the licence check, which the licence engine's stand-in always refuses, and stops with the program's
// own message; nothing starts.
public class iosoRunTests
{
    static iosoRunTests() { Ui.Init(); }

    // A project of one model (inputs x1, x2 in its file in.dat; outputs y1, y2 (or y1..y<outputs>) in out.dat) and
    // one task minimising its outputs, whose protocol holds four calls over two iterations (with single: also the
    // protocols of the single calculations and of the default parametric study).
    internal static string MakeProject(bool templates = false, int outputs = 2, bool single = false, bool pareto = false, string inText = "1.5;2.5")
    {
        string dir = Run.TempDir(), opm = Path.Combine(dir, "beam.opm");
        nmProjInfoCls.Default.Load(Path.Combine(dir, "none.ini"), Path.Combine(dir, "none2.ini"));
        var proj = new nmProjInfoCls();
        nmModelInfo m = proj.Models.AddNew();
        m.ID = proj.IdNew(); m.Name = "Beam"; m.LocalPath = "beam.exe";
        var fin = new nmDataFileInfo { ID = proj.IdNew(), Name = "in", LocalPath = Path.Combine(dir, "in.dat") };
        var fout = new nmDataFileInfo { ID = proj.IdNew(), Name = "out", LocalPath = Path.Combine(dir, "out.dat") };
        fin.Params.Add(new nmFileParamInfo { ID = proj.IdNew(), Name = "x1", Type = nmFileParamType.In });
        fin.Params.Add(new nmFileParamInfo { ID = proj.IdNew(), Name = "x2", Type = nmFileParamType.In, FieldNumber = 1 });
        for (int i = 1; i <= outputs; i++) fout.Params.Add(new nmFileParamInfo { ID = proj.IdNew(), Name = "y" + i, Type = nmFileParamType.Out, FieldNumber = i - 1 });
        if (templates) { File.WriteAllText(fin.LocalPath, inText); File.WriteAllText(fout.LocalPath, string.Join(";", Enumerable.Repeat("0", outputs))); }
        m.InFiles.Add(fin);
        m.OutFiles.Add(fout);
        var task = new nmTaskInfo { ID = proj.IdNew(), Name = "T" };
        foreach (nmFileParamInfo p in fin.Params) task.InParams.Add(new nmInTaskParamInfo { RefID = p.ID, StringID = p.Name });
        foreach (nmFileParamInfo p in fout.Params) task.OutParams.Add(new nmOutTaskParamInfo { RefID = p.ID, StringID = p.Name, Type = nmOutTaskParamType.Minimized });
        for (int i = 0; i < 4; i++)
            task.CalcProtocol.Add(new nmCalcProtocolPoint
            {
                CallIndex = i + 1,
                TaskRefID = task.ID,
                IterationIndex = i / 2,
                Protocol = new nmProtocolPoint { InParams = new object[] { 1.0 + i, 2.0 * i }, OutParams = new object[] { 10.0 - i, 1.0 + i * i, 3.0 }.Take(outputs).ToArray() }
            });
        // With pareto: the Pareto set of iteration 2 (all four calls) and a parametric study of one point.
        if (pareto) { task.ParetoPoints.Add(new nmParetoPoint { IterationIndex = 1, PointIndexes = new[] { 1, 2, 3, 4 } }); proj.GetParametricStudy_Default().ParamStudioProtocol.Add(new nmProtocolPoint { InParams = new object[] { 5.0, 6.0 }, OutParams = new object[] { 3.0, 4.0 } }); }
        proj.Tasks.Add(task);
        proj.Tasks.Selected = 0;
        if (single) foreach (nmCalcProtocolPoint c in task.CalcProtocol) { proj.GetParametricStudy_Selective().ParamStudioProtocol.Add(c.Protocol.CreateCopy()); proj.GetParametricStudy_Default().ParamStudioProtocol.Add(c.Protocol.CreateCopy()); }
        proj.SaveToBinaryFile(opm, false);
        // Saving locks the file for this process, as the program holds the project it has open.
        nmProjInfoCls.UnlockSource();
        return opm;
    }

    // The parameter table dialog is made once a process and let go by a main control's Dispose: a new one for the
    // next control (a view created after the first test's window went threw without it).
    internal static void NewPlmTableDlg()
    {
        if (nmProjSettings.plm.PlmTableDlg.ActiveDialog == null) nmProjSettings.plm.PlmTableDlg.ActiveDialog = new nmProjSettings.plm.PlmTableDlg();
    }

    // Opens the project in the main control as the main window does for ioso.exe <project>, then calls act; every
    // message box shown meanwhile is closed (unless answer answers it) and its text kept in the list act gets
    // (emptied after the open).
    internal static void WithProject(Action<nmMainCtl, List<string>> act, bool templates = false, int outputs = 2, bool pareto = false, string inText = "1.5;2.5", Func<Form, string, bool> answer = null)
    {
        string opm = MakeProject(templates, outputs, pareto: pareto, inText: inText);
        NewPlmTableDlg();
        var boxes = new List<string>();
        var form = new Form { Width = 1200, Height = 800 };
        var ctl = new nmMainCtl { Dock = DockStyle.Fill };
        form.Controls.Add(ctl);
        FieldInfo text = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic).GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
        var timer = new Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && text.DeclaringType.IsInstanceOfType(f)).ToArray())
            {
                boxes.Add((string)text.GetValue(box));
                if (answer == null || !answer(box, boxes.Last())) box.Close();
            }
        };
        Ui.Show(form, () =>
        {
            timer.Start();
            // What the main window hands its control at its start: the registration (frmMainInit) and the key
            // of its settings (RegLoadSettings).
            ctl.SetRegInfo(new norteNo.nmRegInfo(form, false, true));
            ctl.RegLoadSettings(Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\iosoRunTests\nmMainCtl1"));
            ctl.DoMainVerb(nmMainVerbs.ProjOpen, opm, true);
            Assert.True(ctl.ProjExists, string.Join(" | ", boxes));
            boxes.Clear();
            try { act(ctl, boxes); }
            finally
            {
                timer.Dispose();
                // The window goes without closing the project: its lock on the file goes too.
                nmProjInfoCls.UnlockSource();
            }
        });
    }

    // Calculation > Start optimization (F9): enabled for the open project's task; the core refuses at the licence
    // check and nothing runs.
    [Fact]
    public void OptimizationStopsAtTheLicenceCheck()
    {
        WithProject((ctl, boxes) =>
        {
            Assert.True(ctl.MainVerbEnabled(nmMainVerbs.TaskRun));
            Assert.False(ctl.DoMainVerb(nmMainVerbs.TaskRun));
            Assert.Contains(nmMUISupport.csErrMsg_LicenseLimit_CalcForbidden, boxes);
            Assert.False(ctl.IsRunning);
        });
    }

    // Calculation > Start parametric studies (Ctrl+F9), through its verb's handler: the core refuses at the
    // licence check and nothing runs.
    [Fact]
    public void ParametricStudyStopsAtTheLicenceCheck()
    {
        WithProject((ctl, boxes) =>
        {
            Assert.False(ctl.DoMainVerb(nmMainVerbs.ParametricStudioRun, null, true), string.Join(" | ", boxes));
            Assert.Contains(nmMUISupport.csErrMsg_LicenseLimit_CalcForbidden, boxes);
            Assert.False(ctl.IsRunning);
        });
    }

    // A core that ends the run it was given, as its stop timer does.
    class EndingCore : nmCore.nmCoreCls { public EndingCore() : base("test") { } public void End() { RaiseFinished(); } }

    // The wait dialog's run is refused, so its dialog goes without being shown; the core's end, coming after that,
    // still lets the wait dialog's handler finish.
    [Fact]
    public void WaitDialogsEndHandlerFinishesWhenTheDialogNeverShowed()
    {
        WithProject((ctl, boxes) =>
        {
            var core = new EndingCore { ProjInfo = ctl.ProjInfo };
            Assert.Equal(nmProjSettings.RunCoreResults.rcrCancel, dlgCoreWating.RunCore(ctl, "Run", "Wait", core));
            var end = new System.Threading.Thread(core.End) { IsBackground = true };
            end.Start();
            Assert.True(end.Join(5000));
        });
    }

    // Calculation > Abort the process (Shift+F5): after the refused start it is disabled, and its handler finds
    // nothing to stop.
    [Fact]
    public void StopFindsNothingRunningAfterTheRefusedStart()
    {
        WithProject((ctl, boxes) =>
        {
            ctl.DoMainVerb(nmMainVerbs.TaskRun);
            Assert.False(ctl.MainVerbEnabled(nmMainVerbs.Break));
            Assert.True(ctl.DoMainVerb(nmMainVerbs.Break, null, true));
            Assert.False(ctl.IsRunning);
        });
    }

    // Optimize > Protocol in the navigation panel: the protocol view (025) lists the task's four calls.
    [Fact]
    public void ProtocolViewListsTheTasksCalls()
    {
        WithProject((ctl, boxes) =>
        {
            ctl.nmNvgPnlButtonPress(nmNvgState.ncsProtocol);
            Application.DoEvents();
            var grid = Ui.Find<nmGrid.nmGridCtl>(Ui.Find<nmProtocol.nmProtocolCtl>(ctl, c => true), g => g.Name == "grdMain");
            // A header row and a row a call: the last is call 4 of task T (x1 = 4, y1 = 7).
            Assert.Equal(5, grid.RowCount);
            var header = Enumerable.Range(0, grid.ColCount).Select(c => Convert.ToString(grid.ValueFromCell(0, c))).ToList();
            Assert.Equal("4", Convert.ToString(grid.ValueFromCell(4, header.IndexOf("Call No."))));
            Assert.Equal("Tasks : T", Convert.ToString(grid.ValueFromCell(4, header.IndexOf("Task"))));
            Assert.Equal("4", Convert.ToString(grid.ValueFromCell(4, header.IndexOf("x1"))));
            Assert.Equal("7", Convert.ToString(grid.ValueFromCell(4, header.IndexOf("y1"))));
        });
    }

    // Calculation > Single calculation, at the single calculation's status page: the point is built from the values
    // the input file's template holds and goes to the core as a one-point parametric run (the status shows the
    // Selective mode, not an optimization's), which refuses at the licence check.
    [Fact]
    public void SingleCalculationStopsAtTheLicenceCheck()
    {
        WithProject((ctl, boxes) =>
        {
            ctl.nmNvgPnlButtonPress(nmNvgState.nvgStatus_Calc);
            Assert.True(ctl.MainVerbEnabled(nmMainVerbs.SingleCallRun));
            ctl.DoMainVerb(nmMainVerbs.SingleCallRun);
            Assert.Contains(nmMUISupport.csErrMsg_LicenseLimit_CalcForbidden, boxes);
            Assert.Equal(StatusShowUiType.Selective, Ui.Find<nmStatus.nmStatusCtl>(ctl, c => true).UiType);
            Assert.False(ctl.IsRunning);
        }, true);
    }

    // The same on a project whose input file (the template) is missing: it stops before the core, naming the file.
    [Fact]
    public void SingleCalculationWithoutTheTemplateSaysSo()
    {
        WithProject((ctl, boxes) =>
        {
            ctl.nmNvgPnlButtonPress(nmNvgState.nvgStatus_Calc);
            ctl.DoMainVerb(nmMainVerbs.SingleCallRun);
            Assert.Contains(nmMUISupport.nmProjSettingsAutoDataFilePropertiesTemplateNotFoundText + " " + ctl.ProjInfo.Models[0].InFiles[0].LocalPath, boxes);
            Assert.DoesNotContain(nmMUISupport.csErrMsg_LicenseLimit_CalcForbidden, boxes);
        });
    }
}
