using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using nmMain;
using nmProjInfo;
using nmSharedConst;
using Tests;
using Xunit;
using Timer = System.Windows.Forms.Timer;

// The export and import jobs of the main program and its settings dialogs, run through the main control on a project
// it opens: each dialog is filled in and confirmed as a user would, and the project (or the file written) keeps what
// was set.
public class iosoExportTests
{
    static iosoExportTests() { Ui.Init(); }

    static readonly FieldInfo BoxText = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic)
        .GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);

    // A project of one model, saved in a new folder; the defaults are read from (and saved to) that folder.
    static string MakeProject()
    {
        string dir = Run.TempDir(), opm = Path.Combine(dir, "beam.opm");
        nmProjInfoCls.Default.Load(Path.Combine(dir, "defaults.ini"), Path.Combine(dir, "defaults2.ini"));
        var p = new nmProjInfoCls();
        nmModelInfo m = p.Models.AddNew();
        m.ID = p.IdNew(); m.Name = "Beam"; m.LocalPath = "beam.exe";
        p.SaveToBinaryFile(opm, false);
        nmProjInfoCls.UnlockSource();
        return opm;
    }

    // Opens a new project in the main control as the main window does for ioso.exe <project>, then calls act with
    // the control and the texts of the message boxes shown meanwhile (each answered No where it asks, else OK).
    // Every other window that opens is handed to the next of dialogs, in order.
    static void WithProject(Action<nmMainCtl, List<string>> act, params Action<Form>[] dialogs)
    {
        WithProject(MakeProject(), act, dialogs);
    }

    static void WithProject(string opm, Action<nmMainCtl, List<string>> act, params Action<Form>[] dialogs)
    {
        iosoRunTests.NewPlmTableDlg();
        var boxes = new List<string>();
        var pending = new Queue<Action<Form>>();
        var handled = new HashSet<Form>();
        var form = new Form { Width = 1200, Height = 800 };
        var ctl = new nmMainCtl { Dock = DockStyle.Fill };
        form.Controls.Add(ctl);
        // An exception left unhandled in a window's message (the results grid's tooltip on a mouse move while the
        // project is applied) would end the message loop; it is kept with the boxes instead.
        ThreadExceptionEventHandler unhandled = (s, e) => boxes.Add("unhandled: " + e.Exception);
        Application.ThreadException += unhandled;
        var timer = new Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Visible && !handled.Contains(f)).ToArray())
            {
                if (BoxText.DeclaringType.IsInstanceOfType(f))
                {
                    boxes.Add((string)BoxText.GetValue(f));
                    Button yes = Ui.Find<Button>(f, b => b.Text.Replace("&", "") == "No");
                    (yes ?? Ui.Find<Button>(f, b => b.DialogResult == DialogResult.OK))?.PerformClick();
                    if (yes == null && f.Visible) f.Close();
                }
                else if (pending.Count > 0)
                {
                    handled.Add(f);
                    try { pending.Dequeue()(f); }
                    catch (Exception ex) { boxes.Add(ex.ToString()); f.Close(); }
                }
            }
        };
        Ui.Show(form, () =>
        {
            timer.Start();
            ctl.SetRegInfo(new norteNo.nmRegInfo(form, false, true));
            ctl.RegLoadSettings(Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\iosoExportTests\nmMainCtl1"));
            ctl.DoMainVerb(nmMainVerbs.ProjOpen, opm, true);
            Assert.True(ctl.ProjExists, string.Join(" | ", boxes));
            boxes.Clear();
            foreach (Action<Form> d in dialogs) pending.Enqueue(d);
            try { act(ctl, boxes); }
            finally { timer.Dispose(); Application.ThreadException -= unhandled; }
        });
    }

    static T Dlg<T>(Form f) where T : Form
    {
        Assert.IsType<T>(f);
        return (T)f;
    }

    static void Ok(Form f)
    {
        Button ok = Ui.Find<Button>(f, b => b.Name == "pbOk") ?? (Button)f.AcceptButton;
        Assert.True(ok.Enabled, f.GetType().Name + ": OK is disabled");
        ok.PerformClick();
    }

    // Mono's file dialog: types the name into its file name box and presses Save (or Open).
    static Action<Form> FileDialog(string path)
    {
        return f =>
        {
            Ui.Find<ComboBox>(f, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            ((Button)f.AcceptButton).PerformClick();
        };
    }

    // File > Sharing...: the folder and interval set in the snapshot dialog are the project's after OK.
    [Fact]
    public void SnapshotDialogKeepsWhatIsSet()
    {
        string folder = Run.TempDir();
        WithProject((ctl, boxes) =>
        {
            Assert.True(ctl.DoMainVerb(nmMainVerbs.ProjSnapshot));
            Assert.True(ctl.ProjInfo.bSaveSnapshot2Disk);
            Assert.Equal(folder, ctl.ProjInfo.sSnapshotSaveFolder);
            Assert.Equal(3, ctl.ProjInfo.iCreateSnapshotEveryMin);
        }, f =>
        {
            var d = Dlg<dlgSnapshotSettings>(f);
            d.SaveSnapshot2Disk = true; d.SnapshotSaveFolder = folder; d.CreateSnapshotEveryMin = 3;
            Ok(d);
        });
    }

    // Project > External result processing...: a module that does not exist keeps OK disabled; an existing one
    // and its command line are the project's after OK.
    [Fact]
    public void PostProcessingDialogKeepsWhatIsSetAndRefusesAMissingModule()
    {
        string module = Path.Combine(Run.TempDir(), "post.sh");
        File.WriteAllText(module, "#!/bin/sh\n");
        WithProject((ctl, boxes) =>
        {
            Assert.True(ctl.MainVerbEnabled(nmMainVerbs.CalcPostProcessing));
            Assert.True(ctl.DoMainVerb(nmMainVerbs.CalcPostProcessing));
            Assert.True(ctl.ProjInfo._bUseCalcPostProcessing);
            Assert.Equal(module, ctl.ProjInfo._sCalcPostProcessingExeName);
            Assert.Equal("{0} done", ctl.ProjInfo._sCalcPostProcessingParamString);
        }, f =>
        {
            var d = Dlg<dlgCalcPostProcessing>(f);
            d.UseCalcPostProcessing = true;
            d.CalcPostProcessingParamString = "{0} done";
            d.CalcPostProcessingExeName = module + ".none";
            Application.DoEvents();
            Assert.False(Ui.Find<Button>(d, b => b.Name == "pbOk").Enabled);
            d.CalcPostProcessingExeName = module;
            Application.DoEvents();
            Ok(d);
        });
    }

    // File > Export > Project settings...: the project's settings written as a Word (RTF) document.
    [Fact]
    public void ProjectSettingsExportWritesTheDocument()
    {
        string doc = Path.Combine(Run.TempDir(), "settings.doc");
        WithProject((ctl, boxes) =>
        {
            Assert.True(ctl.DoMainVerb(nmMainVerbs.FileExportProjectSettings));
            string text = File.ReadAllText(doc);
            Assert.StartsWith(@"{\rtf1", text);
            Assert.Contains("beam.exe", text);
        }, FileDialog(doc));
    }

    // File > Export > External management task...: a task file in a folder that does not exist cannot be written; the
    // dialog says why and stays open for another path (here Cancel), and the export does not report success.
    [Fact]
    public void ExternalManagementExportToAMissingFolderSaysSo()
    {
        string task = Path.Combine(Run.TempDir(), "none", "beam.iosotask");
        WithProject((ctl, boxes) =>
        {
            ctl.ProjInfo.Name = "Beam"; // as File > New names every project
            Assert.False(ctl.DoMainVerb(nmMainVerbs.mnFileExportExternalManagment), string.Join(" | ", boxes));
            Assert.Contains(boxes, b => b.Contains("beam.pxml"));
            Assert.False(File.Exists(task));
        }, f =>
        {
            var d = Dlg<dlgExternalManagementExportSettings>(f);
            Ui.Find<TextBox>(d, t => t.Name == "dfTaskFilePath").Text = task;
            // Clicked from the message loop, not from this timer's tick, so that the error box is answered meanwhile.
            d.BeginInvoke(new Action(() =>
            {
                Ok(d);
                if (d.DialogResult == DialogResult.None) ((Button)d.CancelButton).PerformClick();
            }));
        });
    }

    const string Sds = "Task\n  Model\n    Name = \"M\"\n    ExePath = \"m.sh\"\n    InputFile\n      Name = \"in\"\n{0}      Parameter\n        Name = \"X1\"\n      End\n      Parameter\n        Name = \"X2\"\n      End\n    End\n    OutputFile\n      Name = \"out\"\n      Destination = \"out.txt\"\n      Parameter\n        Name = \"F\"\n      End\n    End\n  End\n  Independent\n    Parameter = \"X1\"\n    LowerBound = 0\n    UpperBound = 1\n  End\n  Constraint\n    Parameter = \"F\"\n    UpperBound = 9\n  End\n  Objective\n    Parameter = \"F\"\n    Direction = \"Maximize\"\n  End\nEnd\n";

    // File > Import > From an SDS project...: the open project is closed (not saved), the chosen .sds converted to a
    // project beside it and opened, with its model and task; one whose input file has no destination is refused with
    // the converter's message.
    [Fact]
    public void SdsImportOpensTheConvertedProjectAndRefusesAMistakenOne()
    {
        string dir = Run.TempDir(), good = Path.Combine(dir, "good.sds"), bad = Path.Combine(dir, "bad.sds");
        File.WriteAllText(good, string.Format(Sds, "      Destination = \"in.txt\"\n"));
        File.WriteAllText(bad, string.Format(Sds, ""));
        File.WriteAllText(Path.Combine(dir, "in.txt"), "");
        WithProject((ctl, boxes) =>
        {
            Assert.True(ctl.MainVerbEnabled(nmMainVerbs.FileImportSDSConcept));
            Assert.True(ctl.DoMainVerb(nmMainVerbs.FileImportSDSConcept), string.Join(" | ", boxes));
            Assert.True(File.Exists(Path.Combine(dir, "good.opm")), string.Join(" | ", boxes));
            Assert.Equal("M", ctl.ProjInfo.Models[0].Name);
            Assert.Equal(2, ctl.ProjInfo.Tasks[0].InParams.Count);
            Assert.Equal(1, ctl.ProjInfo.Tasks[0].OutParams.Count);

            ctl.DoMainVerb(nmMainVerbs.FileImportSDSConcept);
            Assert.Contains(boxes, b => b.Contains("Local path is not found for the file (model \"M\""));
            Assert.False(ctl.ProjExists);
        }, FileDialog(good), FileDialog(bad));
    }

    // The navigation panel's results item (its graphs) and File > Export > Chart...: the selected graph is written
    // as a bitmap; with the project page shown there is no graph and the export is disabled.
    [Fact]
    public void GraphExportWritesTheShownGraph()
    {
        string bmp = Path.Combine(Run.TempDir(), "graph.bmp");
        WithProject(iosoRunTests.MakeProject(), (ctl, boxes) =>
        {
            Assert.False(ctl.MainVerbEnabled(nmMainVerbs.FileExportGraph));
            var nav = Ui.Find<nmNvgPnl.nmNvgPnlCtl>(ctl, c => true);
            Assert.True(nav.GetEnableState(nmNvgState.nmNvgResults));
            nav.SetSelectedID(nmNvgState.nmNvgResults);
            Application.DoEvents();
            Assert.True(ctl.MainVerbEnabled(nmMainVerbs.FileExportGraph), string.Join(" | ", boxes));
            Assert.True(ctl.DoMainVerb(nmMainVerbs.FileExportGraph));
            using (var image = new System.Drawing.Bitmap(bmp))
                Assert.True(image.Width > 100 && image.Height > 100);
        }, FileDialog(bmp));
    }

    // Single calculation > Protocol, the grid's context menu Export... as an Excel file (the second file type): the
    // workbook holds the single calculations' points, inputs and outputs.
    [Fact]
    public void ProtocolExcelExportWritesThePoints()
    {
        string xls = Path.Combine(Run.TempDir(), "protocol.xls");
        WithProject(iosoRunTests.MakeProject(single: true), (ctl, boxes) =>
        {
            ctl.nmNvgPnlButtonPress(nmNvgState.SingleCalcProtocol);
            Application.DoEvents();
            var grid = Ui.Find<nmGridProtocol.nmGridProtocolCtl>(ctl, c => c.Visible);
            Ui.Find<Control>(grid, c => c.ContextMenuStrip != null).ContextMenuStrip.Items["mniExport"].PerformClick();
            string book = File.ReadAllText(xls);
            Assert.Contains("y1", book);
            foreach (string value in new[] { "= 4", "= 6", "= 7", "= 10" }) Assert.Contains(value, book);
        }, f =>
        {
            Ui.Find<ComboBox>(f, c => c.DropDownStyle == ComboBoxStyle.DropDownList && c.Items.Count == 2).SelectedIndex = 1;
            FileDialog(xls)(f);
        });
    }

    // Parametric studies > Protocol and File > Export > Parametric study protocol... (a text file, the first file
    // type): each line holds a point's inputs and outputs; on the project page the export is disabled.
    [Fact]
    public void ParametricProtocolExportWritesThePoints()
    {
        string txt = Path.Combine(Run.TempDir(), "protocol.txt");
        WithProject(iosoRunTests.MakeProject(single: true), (ctl, boxes) =>
        {
            Assert.False(ctl.MainVerbEnabled(nmMainVerbs.FileExportParametric));
            ctl.nmNvgPnlButtonPress(nmNvgState.nmNvgParamStudies);
            Application.DoEvents();
            Assert.True(ctl.MainVerbEnabled(nmMainVerbs.FileExportParametric), string.Join(" | ", boxes));
            Assert.True(ctl.DoMainVerb(nmMainVerbs.FileExportParametric));
            string[] lines = File.ReadAllLines(txt);
            Assert.Contains("y1", lines[0]);
            Assert.Equal(new[] { "4", "6", "7", "10" }, lines.Last().Split('\t').Skip(1).Select(v => double.Parse(v, System.Globalization.CultureInfo.InvariantCulture).ToString()));
        }, FileDialog(txt));
    }
}
