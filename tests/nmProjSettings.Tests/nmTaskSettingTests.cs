using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using nmGrid;
using nmProjInfo;
using nmTaskSetting;
using Tests;
using Xunit;

public class nmTaskSettingTests
{
    static nmTaskSettingTests()
    {
        // The MUI library lies in bin/MUI/English, where the programs find it.
        AppDomain.CurrentDomain.AssemblyResolve += (o, e) =>
        {
            string path = Path.Combine(Run.BinDir, "MUI", "English", new AssemblyName(e.Name).Name + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        };
    }

    /// <summary>A project with one model (inputs W and H, output Mass) and a task, as the program builds it.</summary>
    static nmProjInfoCls MakeProject(string dir)
    {
        nmProjInfoCls.Default.Load(Path.Combine(dir, "none.ini"), Path.Combine(dir, "none2.ini"));
        nmProjInfoCls p = new nmProjInfoCls();
        nmProjInfoCls.ActiveProject = p;
        nmModelInfo m = p.Models.AddNew();
        m.ID = p.IdNew(); m.Name = "Beam"; m.LocalPath = "beam.exe";
        nmDataFileInfo fin = m.InFiles.AddNew();
        fin.ID = p.IdNew(); fin.Name = "in"; fin.LocalPath = "in.txt"; fin.FileTempate = "W = 1\r\nH = 2";
        foreach (string name in new[] { "W", "H" })
        {
            nmFileParamInfo x = fin.Params.AddNew();
            x.ID = p.IdNew(); x.Name = name; x.Type = nmFileParamType.In;
        }
        nmDataFileInfo fout = m.OutFiles.AddNew();
        fout.ID = p.IdNew(); fout.Name = "out"; fout.LocalPath = "out.txt"; fout.FileTempate = "Mass = 0";
        nmFileParamInfo mass = fout.Params.AddNew();
        mass.ID = p.IdNew(); mass.Name = "Mass"; mass.Type = nmFileParamType.Out;
        nmTaskInfo t = p.Tasks.AddNew();
        t.ID = p.IdNew(); t.Name = "Lightest";
        p.Tasks.Selected = 0;
        p.SynchronizeModels();
        return p;
    }

    /// <summary>A grid of the control by its field (the per-type tabs may be out of the tab control).</summary>
    static nmGridCtl Grid(nmTaskSettingCtl ctl, string name)
    {
        return (nmGridCtl)typeof(nmTaskSettingCtl).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctl);
    }

    /// <summary>Shows the project's task in the control, as the program does, and runs act on it.</summary>
    static void WithTask(nmProjInfoCls p, Action<nmTaskSettingCtl> act)
    {
        Form form = new Form { Width = 1000, Height = 700 };
        nmTaskSettingCtl ctl = new nmTaskSettingCtl { Dock = DockStyle.Fill };
        form.Controls.Add(ctl);
        Exception error = null;
        form.Shown += (s, e) =>
        {
            try
            {
                ctl.ProjInfoUpdate(ref p);
                Application.DoEvents();
                act(ctl);
            }
            catch (Exception ex) { error = ex; }
            finally
            {
                // The per-type tabs that the control keeps out of its tab control go with it.
                foreach (FieldInfo f in typeof(nmTaskSettingCtl).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
                    if (f.FieldType == typeof(TabPage) && ((TabPage)f.GetValue(ctl)).Parent == null)
                        ((TabPage)f.GetValue(ctl)).Dispose();
                form.Close();
            }
        };
        Application.Run(form);
        if (error != null) throw error;
    }

    [Fact]
    public void TaskInputsAndOutputsShowInTheTaskGrids()
    {
        nmProjInfoCls p = MakeProject(Run.TempDir());
        object[,] inArr = null, outArr = null;
        WithTask(p, ctl =>
        {
            inArr = (object[,])Grid(ctl, "grdInput").ValueArr;
            outArr = (object[,])Grid(ctl, "grdOutput").ValueArr;
        });

        // Row 0 holds the headers; column 2 the file parameter names.
        Assert.Equal(3, inArr.GetLength(0));
        Assert.Equal("W", inArr[1, 2]);
        Assert.Equal("H", inArr[2, 2]);
        Assert.Equal(2, outArr.GetLength(0));
        Assert.Equal("Mass", outArr[1, 2]);
    }

    // A task whose stored input layout has eight columns (older versions) is shown with nine: the task's own layout is
    // widened and the grid gets nine column settings, and the project's input list layout stays as it was.
    [Fact]
    public void OlderEightColumnInputLayoutIsWidenedInTheTask()
    {
        nmProjInfoCls p = MakeProject(Run.TempDir());
        nmTaskInfo t = p.Tasks.SelectedTask;
        t.GridSettings = new nmTaskInfoGridStoredSettings();
        t.GridSettings.InParams.ColumnArr = Enumerable.Range(0, 8).Select(i => new nmShared.nmGridColumnInfo(false)).ToArray();
        nmShared.nmGridColumnInfo[] projectList = p.GridSettings.InList.ColumnArr;
        nmShared.nmGridColumnInfo[] shown = null;
        WithTask(p, ctl => shown = Grid(ctl, "grdInput").ColumnArr);

        Assert.Equal(9, t.GridSettings.InParams.ColumnArr.Length);
        Assert.Equal(9, shown.Length);
        Assert.Same(projectList, p.GridSettings.InList.ColumnArr);
    }

    [Fact]
    public void CancelledFormulaChangeKeepsTheCalculatedResults()
    {
        nmProjInfoCls p = MakeProject(Run.TempDir());
        nmTaskInfo t = p.Tasks.SelectedTask;
        bool changed = true;
        WithTask(p, ctl =>
        {
            nmInTaskParamInfo w = t.InParams.Item(0);
            w.Formula = "1";
            t.CalcProtocol.Add(new nmCalcProtocolPoint());
            // Hidden external management answers the question box with Cancel.
            nmShared.lornetroExternalManagement.Started = true;
            nmShared.lornetroExternalManagement.Visible = false;
            try
            {
                changed = (bool)typeof(nmTaskSettingCtl).GetMethod("SetFormula", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(ctl, new object[] { "2*" + p.GetStringID(t.InParams.Item(1)), t, 0, w, null });
            }
            finally
            {
                nmShared.lornetroExternalManagement.Started = false;
                nmShared.lornetroExternalManagement.Visible = true;
            }
        });
        Assert.False(changed);
        Assert.Equal("1", t.InParams.Item(0).Formula);
        Assert.Equal(1, t.CalcProtocol.Count);
    }

    // A print document of text blocks, as the task's print builds it (GetTaskSettingInPrintForm), ends when a block is
    // taller than a page: the block takes the first page and the next one the second, instead of every page starting
    // over at the block.
    [Fact]
    public void PrintOfATextBlockTallerThanAPageEnds()
    {
        var doc = new nmPrintSupport.nmPrintDocument();
        doc.TextItems("Task description").m_sTextBody = string.Join("\n", Enumerable.Range(1, 200).Select(i => "line " + i));
        doc.TextItems("Task").m_sTextBody = "Lightest";
        Func<string, MethodInfo> on = name => typeof(PrintDocument).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance);
        on("OnBeginPrint").Invoke(doc, new object[] { new PrintEventArgs() });
        int pages = 0;
        for (bool more = true; more && pages < 10; pages++)
        {
            var e = new PrintPageEventArgs(Graphics.FromImage(new Bitmap(850, 1100)), new Rectangle(100, 100, 650, 900),
                new Rectangle(0, 0, 850, 1100), null);
            on("OnPrintPage").Invoke(doc, new object[] { e });
            more = e.HasMorePages;
        }
        on("OnEndPrint").Invoke(doc, new object[] { new PrintEventArgs() });
        Assert.Equal(2, pages);
    }
}
