using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using nmMain;
using nmProjInfo;
using nmSharedConst;
using Tests;
using Xunit;

public class iosoSettingsTests
{
    static iosoSettingsTests()
    {
        WindowsFormsSynchronizationContext.AutoInstall = false;
    }

    // One main control for the process, as in the program (its parts keep static state), with the demo licence
    // the engine stand-in leaves and its settings key (as frmMain gives them), and one saved automatic-exchange
    // project open: a model and the tasks "First" and "Second".
    static string dir;
    static nmMainCtl ctl;

    static nmMainCtl OpenProject()
    {
        if (ctl != null) return ctl;
        dir = Run.TempDir();
        string opm = Path.Combine(dir, "beam.opm");
        nmProjInfoCls.Default.Load(Path.Combine(dir, "none.ini"), Path.Combine(dir, "none2.ini"));
        var p = new nmProjInfoCls();
        p.Name = "Beam";
        nmModelInfo m = p.Models.AddNew();
        m.ID = p.IdNew(); m.Name = "Beam"; m.LocalPath = "beam.exe";
        nmProjInfoCls.ActiveProject = p;
        p.CreateNewTask("First", "");
        p.CreateNewTask("Second", "");
        nmProjInfoCls.ActiveProject = null;
        p.SaveToBinaryFile(opm, false);
        nmProjInfoCls.UnlockSource(); // the save keeps the file locked, as for the project it has open

        iosoRunTests.NewPlmTableDlg();
        var form = new Form();
        ctl = new nmMainCtl();
        form.Controls.Add(ctl);
        ctl.SetRegInfo(new norteNo.nmRegInfo(form, true));
        ctl.RegLoadSettings(Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\iosoSettingsTests"));
        form.Show();
        ctl.DoMainVerb(nmMainVerbs.ProjOpen, opm);
        Assert.Equal(opm, ctl.ProjInfo.ProjFilePath);
        form.Hide(); // the dialogs below show over a hidden window
        return ctl;
    }

    /// <summary>Runs act on the dialog of type T once the program shows it (modally).</summary>
    internal static void OnDialog<T>(Action<T> act) where T : Form
    {
        var t = new Timer { Interval = 200 };
        t.Tick += (s, e) =>
        {
            T d = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
            if (d == null) return;
            t.Stop();
            act(d);
        };
        t.Start();
    }

    internal static T Field<T>(object o, string name) =>
        (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

    // Project > Project properties: an empty name leaves OK disabled (the dialog's check); a new name and
    // description are in the project after Save and reopen.
    [Fact]
    public void ProjectPropertiesAreKeptAfterSaveAndReopen()
    {
        OpenProject();
        bool okWithEmptyName = true;
        OnDialog<dlgProjSettings>(d =>
        {
            d.ProjName = "";
            okWithEmptyName = Field<Button>(d, "pbOk").Enabled;
            d.ProjName = "Beam2";
            Field<TextBox>(d, "dfProjDesc").Text = "cantilever";
            Field<Button>(d, "pbOk").PerformClick();
        });
        Assert.True(ctl.DoMainVerb(nmMainVerbs.ProjProps));
        Assert.False(okWithEmptyName);
        // Saved as File > Save does (ProjSave reads the program's version manifest beside the entry program,
        // which here is the test runner).
        string saved = Path.Combine(dir, "beam2.opm");
        ctl.ProjInfo.SaveToBinaryFile(saved, false);
        nmProjInfoCls q = nmProjInfoCls.LoadFromBinaryFile(saved);
        Assert.Equal("Beam2", q.Name);
        Assert.Equal("cantilever", q.Description);
    }

    // Project > Optimization tasks (the task verbs are enabled in the demo mode): Select task makes the task
    // chosen in its list the selected one; Add task adds a task of the name given.
    [Fact]
    public void TaskSelectThenAdd()
    {
        OpenProject();
        OnDialog<dlgTaskSelect>(d =>
        {
            d.TaskSelected = 1;
            Field<Button>(d, "pbOk").PerformClick();
        });
        Assert.True(ctl.DoMainVerb(nmMainVerbs.TaskSelect));
        Assert.Equal("Second", ctl.ProjInfo.Tasks.SelectedTask.Name);

        OnDialog<nmTaskSetting.dlgTaskNew>(d =>
        {
            d.TaskName = "Third";
            Field<Button>(d, "pbOk").PerformClick();
        });
        Assert.True(ctl.DoMainVerb(nmMainVerbs.TaskAdd));
        Assert.Contains("Third", ctl.ProjInfo.Tasks.Cast<nmTaskInfo>().Select(t => t.Name));
    }

    // A connection (transfer) from the Add Transfer Parameter dialog's "...": the source dialog offers the first
    // model's output y1 to the second model's input file, gives it back after it closes, and the transfer parameter
    // (of the type that dialog names Parameter) is in the project after save and reload.
    [Fact]
    public void TransferSourceIsPickedAndKept()
    {
        string opm = iosoRunTests.MakeProject();
        nmProjInfoCls p = nmProjInfoCls.LoadFromBinaryFile(opm);
        nmModelInfo beam = p.Models.Cast<nmModelInfo>().First(), post = p.Models.AddNew();
        post.ID = p.IdNew(); post.Name = "Post"; post.LocalPath = "post.exe";
        var fin = new nmDataFileInfo { ID = p.IdNew(), Name = "postin", LocalPath = Path.Combine(Path.GetDirectoryName(opm), "postin.dat") };
        post.InFiles.Add(fin);
        var t = new nmFileParamInfo { ID = p.IdNew(), Name = "t", Type = nmFileParamType.Parameter };
        uint y1 = beam.OutFiles[0].Params[0].ID;
        using (var dlg = new nmProjSettings.dlgParamTransferSelect(p, post, fin, t, null, 0, true, false, null, false, false))
        {
            OnDialog<nmProjSettings.dlgParamTransferSelect>(d =>
            {
                d.RefID = y1;
                Field<Button>(d, "pbOk").PerformClick();
            });
            Assert.Equal(DialogResult.OK, dlg.ShowDialog());
            t.RefID = dlg.RefID;
        }
        fin.Params.Add(t);
        string saved = Path.Combine(Path.GetDirectoryName(opm), "beam2.opm");
        p.SaveToBinaryFile(saved, false);
        nmProjInfoCls.UnlockSource();
        nmFileParamInfo q = nmProjInfoCls.LoadFromBinaryFile(saved).Models.Cast<nmModelInfo>().Single(m => m.Name == "Post").InFiles[0].Params[0];
        Assert.Equal(nmFileParamType.Transfer, q.Type);
        Assert.Equal(y1, q.RefID);
    }

    // The project tree's Properties… on a data file of a new file's encoding (as the SDS import leaves it), "Change
    // the settings anyway?" answered No (keep the results): the file dialog opens with UTF-8 chosen, and no error
    // box comes.
    [Fact]
    public void DataFilePropertiesShowTheEncoding()
    {
        iosoRunTests.WithProject((ctl, boxes) =>
        {
            var tree = iosoParamTests.Tree(ctl, out var page);
            tree.SelectedNode = iosoParamTests.Nodes(tree.Nodes).First(n => n.Text == "out");
            string encoding = null;
            OnDialog<nmProjSettings.dlgFileNew>(d =>
            {
                encoding = Field<ComboBox>(d, "cmbEncoding").Text;
                Field<Button>(d, "pbCancel").PerformClick();
            });
            Field<ToolStripMenuItem>(page, "mniTvNodeProps").PerformClick();
            Assert.Equal("UTF-8", encoding);
            Assert.Equal(new[] { nmMUI.nmMUISupport.nmProjInfoHelperCheckBeforeChangeProjSettingsConfirmText }, boxes);
        }, true, answer: (box, msg) => { box.DialogResult = DialogResult.No; return true; });
    }
}
