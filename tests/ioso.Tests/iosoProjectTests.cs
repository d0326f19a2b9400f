using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using nmMain;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using Tests;
using Xunit;

public class iosoProjectTests
{
    static iosoProjectTests()
    {
        // The MUI library lies in bin/MUI/English, where the programs find it.
        AppDomain.CurrentDomain.AssemblyResolve += (o, e) =>
        {
            string path = Path.Combine(Run.BinDir, "MUI", "English", new AssemblyName(e.Name).Name + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        };
    }

    /// <summary>An automatic project "BeamProj" with one model whose input file "in" holds W = 1, saved as dir/beam.opm.</summary>
    static nmProjInfoCls MakeProject(string dir)
    {
        nmProjInfoCls.Default.Load(Path.Combine(dir, "none.ini"), Path.Combine(dir, "none2.ini"));
        var p = new nmProjInfoCls();
        p.Name = "BeamProj"; p.Description = "a beam"; p.Type = nmProjDataExchangeType.Automatic;
        nmModelInfo m = p.Models.AddNew();
        m.ID = p.IdNew(); m.Name = "Beam"; m.LocalPath = "beam.exe";
        nmDataFileInfo fin = m.InFiles.AddNew();
        fin.ID = p.IdNew(); fin.Name = "in"; fin.LocalPath = Path.Combine(dir, "in.txt"); fin.FileTempate = "W = 1";
        File.WriteAllText(fin.LocalPath, fin.FileTempate);
        nmFileParamInfo w = fin.Params.AddNew();
        w.ID = p.IdNew(); w.Name = "W"; w.Type = nmFileParamType.In;
        p.SynchronizeModels();
        p.SaveToBinaryFile(Path.Combine(dir, "beam.opm"), false);
        return p;
    }

    static void SetText(Form dlg, string field, string text) =>
        ((TextBox)dlg.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg)).Text = text;

    // /GD opens the project, writes its description (<project>.desc, its parameters and run profiles) and the
    // picture of its schema beside it, and exits.
    [Fact]
    public void DescriptionRunWritesTheProjectsDescription()
    {
        string dir = Run.TempDir();
        MakeProject(dir);

        var r = Run.Exe("ioso.exe", "/LNG:English /GD beam.opm", dir);
        string desc = Path.Combine(dir, "beam.desc");
        Assert.True(File.Exists(desc), r.Output);
        string text = File.ReadAllText(desc);
        Assert.Contains("<desc name=\"BeamProj\" desc=\"a beam\" file=\"beam.opm\"", text);
        Assert.Contains("<parameter name=\"W\"", text);
        Assert.True(File.Exists(Path.Combine(dir, "beam.jpg")));
    }

    // File > Write report: the report of the project, with the comments typed in the report dialog (its rich
    // text box), is written as a PDF.
    [Fact]
    public void ReportWritesTheProjectAndTheCommentsAsPdf()
    {
        string dir = Run.TempDir();
        nmProjInfoCls p = MakeProject(dir);
        string pdf = Path.Combine(dir, "beam_report.pdf");
        using (var comments = new RichTextBox { Text = "checked by QA" })
            Assert.True(p.SaveReport(null, pdf, null, comments.GetFlowDocument(), null));
        string text = File.ReadAllText(pdf);
        Assert.StartsWith("%PDF", text);
        Assert.Contains("(Model: Beam", text);
        Assert.Contains("(checked by QA)", text);
        Assert.Contains("(Project: BeamProj", text);
        Assert.DoesNotContain("System.Object", text);
    }

    // File > New: the dialog lets OK be pressed only while the project has a name.
    [Fact]
    public void NewProjectDialogWantsAName()
    {
        using (var dlg = new dlgProjNew())
        {
            dlg.ProjName = "Plate";
            Assert.True(dlg.AcceptButton is Button ok && ok.Enabled);
            dlg.ProjName = "";
            Assert.False(((Button)dlg.AcceptButton).Enabled);
        }
    }

    // File > Close right after File > Save only asks to confirm the close (a changed project is asked "Save project"
    // with Yes/No/Cancel).
    [Fact]
    public void ClosingASavedProjectOnlyAsksToClose()
    {
        iosoRunTests.WithProject((ctl, boxes) =>
        {
            // What File > Save does once the file is written (ProjSaveBase); the save itself reads the program's
            // version manifest beside the entry program, here the test runner.
            ctl.IsDirty = false;
            ctl.DoMainVerb(nmMainVerbs.ProjClose);
            Assert.Equal(new[] { "Close the project?" }, boxes);
        });
    }

    // A project saved, closed and opened again (File > Open): the Pareto lists saved beside it are read, not rebuilt
    // (a rebuild marks the project changed), so File > Close then only asks to confirm.
    [Fact]
    public void ReopenedProjectOnlyAsksToClose()
    {
        iosoRunTests.WithProject((ctl, boxes) =>
        {
            string opm = ctl.ProjInfo.ProjFilePath;
            // Saved as File > Save writes it (ProjSave reads the program's version manifest beside the entry program,
            // here the test runner); closed without the question.
            ctl.ProjInfo.SaveToBinaryFile(opm, false);
            ctl.DoMainVerb(nmMainVerbs.ProjClose, true);
            Assert.True(ctl.DoMainVerb(nmMainVerbs.ProjOpen, opm, true));
            ctl.DoMainVerb(nmMainVerbs.ProjClose);
            Assert.Equal(new[] { "Close the project?" }, boxes);
        }, templates: true);
    }

    // A model's project file changed on disk while the project is open: the question whether to reload it comes on
    // the window's thread.
    [Fact]
    public void ChangedModelFileIsAskedOnTheWindowsThread()
    {
        string file = Path.Combine(Run.TempDir(), "part.m3d");
        File.WriteAllText(file, "a");
        bool? onWindowsThread = null;
        iosoRunTests.WithProject((ctl, boxes) =>
        {
            nmModelInfo m = ctl.ProjInfo.Models[0];
            m.ModelTypeGuid = nmModelTypeGuides.KOMPAS3DModel;
            m.InFiles[0].LocalPath = Path.Combine(Path.GetDirectoryName(m.InFiles[0].LocalPath), "in_out.dat");
            m.InFiles[0].FileTempate = "<model projectFullPath=\"" + file + "\"/>";
            ctl.ProjInfo.RaiseOnNeedUpdateWatchFilesList();
            File.AppendAllText(file, "b");
            for (int i = 0; i < 100 && onWindowsThread == null; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(100); }
        }, answer: (box, text) => { if (text.Contains(file)) onWindowsThread = !box.InvokeRequired; return false; });
        Assert.True(onWindowsThread);
    }

    // The password set on a project is kept in the saved file; on opening, a wrong one is refused and
    // the right one lets the settings show.
    [Fact]
    public void PasswordSetOnAProjectIsCheckedWhenItIsOpened()
    {
        string dir = Run.TempDir();
        nmProjInfoCls.ActiveProject = MakeProject(dir);
        using (var dlg = new dlgChangeProjPassword())
        {
            dlg.Show(); // a button clicks only on a shown form
            SetText(dlg, "dfPassword", "s3cret");
            SetText(dlg, "dfPassword2", "s3cret");
            ((Button)dlg.AcceptButton).PerformClick();
            Assert.Equal(DialogResult.OK, dlg.DialogResult);
        }
        nmProjInfoCls.ActiveProject.SaveToBinaryFile(Path.Combine(dir, "beam.opm"), false);
        nmProjInfoCls.ActiveProject = nmProjInfoCls.LoadFromBinaryFile(Path.Combine(dir, "beam.opm"));
        Assert.NotNull(nmProjInfoCls.ActiveProject.Password);

        // A hidden run answers the error box itself, so the wrong password's message does not wait for a click.
        lornetroExternalManagement.Started = true; lornetroExternalManagement.Visible = false;
        try
        {
            using (var dlg = new dlgCheckProjPassword())
            {
                dlg.Show();
                SetText(dlg, "dfPassword", "guess");
                ((Button)dlg.AcceptButton).PerformClick();
                Assert.NotEqual(DialogResult.OK, dlg.DialogResult);
                SetText(dlg, "dfPassword", "s3cret");
                ((Button)dlg.AcceptButton).PerformClick();
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
            }
        }
        finally
        {
            lornetroExternalManagement.Started = false; lornetroExternalManagement.Visible = true;
        }
    }
}
