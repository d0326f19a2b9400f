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
}
