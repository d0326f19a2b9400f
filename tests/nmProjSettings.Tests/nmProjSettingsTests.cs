using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using nmProjInfo;
using nmProjSettings;
using Tests;
using Xunit;

public class nmProjSettingsTests
{
    static nmProjSettingsTests()
    {
        // The MUI library lies in bin/MUI/English, where the programs find it.
        AppDomain.CurrentDomain.AssemblyResolve += (o, e) =>
        {
            string path = Path.Combine(Run.BinDir, "MUI", "English", new AssemblyName(e.Name).Name + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        };
        // No Windows Forms context is installed on the test thread, so the stand-in's COM objects are released
        // where they are finalized, not posted to a message loop that is gone when the domain unloads.
        WindowsFormsSynchronizationContext.AutoInstall = false;
    }

    /// <summary>A project with one model (input file "in" with W and H, output file "out" with Mass).</summary>
    static nmProjInfoCls MakeProject(string dir)
    {
        nmProjInfoCls.Default.Load(Path.Combine(dir, "none.ini"), Path.Combine(dir, "none2.ini"));
        nmProjInfoCls p = new nmProjInfoCls();
        nmProjInfoCls.ActiveProject = p;
        p.Type = nmProjDataExchangeType.maReadiosoExchangeFile; // the type that shows the auto view
        nmModelInfo m = new nmModelInfo();
        m.ID = p.IdNew(); m.Name = "Beam"; m.LocalPath = "beam.exe";
        p.AddModel(m, nmShared.lornetroTCPConnectionInfo.CreateDefault()); // as the settings control adds a model: with its connection and process entry
        nmDataFileInfo fin = m.InFiles.AddNew();
        fin.ID = p.IdNew(); fin.Name = "in"; fin.LocalPath = Path.Combine(dir, "in.txt"); fin.FileTempate = "W = 1\r\nH = 2";
        File.WriteAllText(fin.LocalPath, fin.FileTempate); // a local model's files are read from disk
        foreach (string name in new[] { "W", "H" })
        {
            nmFileParamInfo x = fin.Params.AddNew();
            x.ID = p.IdNew(); x.Name = name; x.Type = nmFileParamType.In;
        }
        nmDataFileInfo fout = m.OutFiles.AddNew();
        fout.ID = p.IdNew(); fout.Name = "out"; fout.LocalPath = Path.Combine(dir, "out.txt"); fout.FileTempate = "Mass = 0";
        File.WriteAllText(fout.LocalPath, fout.FileTempate);
        nmFileParamInfo mass = fout.Params.AddNew();
        mass.ID = p.IdNew(); mass.Name = "Mass"; mass.Type = nmFileParamType.Out;
        p.SynchronizeModels();
        return p;
    }

    static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
    {
        foreach (TreeNode n in nodes)
        {
            yield return n;
            foreach (TreeNode c in All(n.Nodes)) yield return c;
        }
    }

    /// <summary>Disposes the controls that c and its children hold but keep out of their trees: their
    /// finalizers would use the display after it is gone.</summary>
    static void DisposeUnparented(Control c, HashSet<object> seen)
    {
        if (!seen.Add(c)) return;
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance))
            if (typeof(Control).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Control k && !(k is Form))
            {
                DisposeUnparented(k, seen);
                if (k.Parent == null && !k.IsDisposed) k.Dispose();
            }
        foreach (Control k in c.Controls) DisposeUnparented(k, seen);
    }

    // The control makes its network client (nmAsyncRecordRequest) when it is made; the 043 stand-in serves it.
    [Fact]
    public void SettingsControlShowsTheModelsFilesAndParameters()
    {
        string dir = Run.TempDir();
        nmProjInfoCls p = MakeProject(dir);
        Form form = new Form { Width = 1000, Height = 700 };
        nmProjSettingsCtl ctl = new nmProjSettingsCtl { Dock = DockStyle.Fill };
        form.Controls.Add(ctl);
        string[] texts = null;
        form.Shown += (s, e) =>
        {
            try
            {
                ctl.ProjInfoUpdate(ref p);
                Application.DoEvents();
                // The models tree (the task page holds another trvMain).
                TreeView tree = (TreeView)ctl.Controls.Find("pnlTrMainTrTemplates", true).First().Controls["trvMain"];
                tree.ExpandAll();
                Application.DoEvents();
                texts = All(tree.Nodes).Select(n => n.Text).ToArray();
            }
            finally
            {
                // Every control that it keeps out of its tree (such as the task page's per-type tabs) goes with it.
                DisposeUnparented(ctl, new HashSet<object>());
                form.Close();
            }
        };
        Application.Run(form);

        Assert.Contains("Beam", texts);
        Assert.Contains("in", texts);
        Assert.Contains("out", texts);
        Assert.Contains("W", texts);
        Assert.Contains("Mass", texts);
    }

    static Control View(nmProjSettingsCtl ctl, string name)
    {
        return (Control)typeof(nmProjSettingsCtl).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctl);
    }

    // An Automatic project (the default type) is edited in the auto view, a Manual one in the manual view.
    [Fact]
    public void EachExchangeTypeShowsItsOwnView()
    {
        string dir = Run.TempDir();
        nmProjInfoCls.Default.Load(Path.Combine(dir, "none.ini"), Path.Combine(dir, "none2.ini"));
        nmProjInfoCls auto = new nmProjInfoCls { Type = nmProjDataExchangeType.Automatic };
        nmProjInfoCls manual = new nmProjInfoCls { Type = nmProjDataExchangeType.Manual };
        nmProjInfoCls.ActiveProject = auto;
        Form form = new Form { Width = 1000, Height = 700 };
        nmProjSettingsCtl ctl = new nmProjSettingsCtl { Dock = DockStyle.Fill };
        form.Controls.Add(ctl);
        bool[] shown = null;
        form.Shown += (s, e) =>
        {
            try
            {
                ctl.ProjInfoUpdate(ref auto);
                Application.DoEvents();
                bool autoAuto = View(ctl, "nmProjAuto").Visible, autoManual = View(ctl, "nmProjManual").Visible;
                nmProjInfoCls.ActiveProject = manual;
                ctl.ProjInfoUpdate(ref manual);
                Application.DoEvents();
                shown = new[] { autoAuto, autoManual, View(ctl, "nmProjAuto").Visible, View(ctl, "nmProjManual").Visible };
            }
            finally
            {
                DisposeUnparented(ctl, new HashSet<object>());
                form.Close();
            }
        };
        Application.Run(form);

        Assert.Equal(new[] { true, false, false, true }, shown);
    }

    // OK with the port box emptied keeps the dialog open instead of throwing out of the click.
    [Fact]
    public void PortsDialogKeepsOpenOnAnEmptyPort()
    {
        using (dlgAutoPortsSettings dlg = new dlgAutoPortsSettings(5000, 5001))
        {
            dlg.CheckPorts += (o, master, slave) => true; // as the settings page checks the ports
            dlg.Controls["tbMasterPortValue"].Text = "";
            typeof(dlgAutoPortsSettings).GetMethod("pbOk_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dlg, new object[] { null, EventArgs.Empty });
            Assert.Equal(DialogResult.None, dlg.DialogResult);
        }
    }

    // The node dialog opens on the node's host and port, and a host retyped in other letter case keeps the port.
    [Fact]
    public void CpuDialogShowsTheNodesHostAndPort()
    {
        var cpu = new nmCPUDef { connection = new nmShared.lornetroTCPConnectionInfo { IP = "node1", Port = 20030 } };
        using (dlgCpuNew dlg = new dlgCpuNew(new nmProjInfoCls(), cpu, false))
        {
            Assert.Equal("node1:20030", dlg.CpuIP + ":" + dlg.CpuPort);
            dlg.Controls["dfCpuIP"].Text = "NODE1";
            Assert.Equal(20030, dlg.CpuPort);
        }
    }

    // A node profile is read as the Load button reads it (SOAP through the control's binder): its nodes load, a framework type does not.
    [Fact]
    public void NodeProfileLoadsItsNodesOnly()
    {
        var binder = (System.Runtime.Serialization.SerializationBinder)Activator.CreateInstance(
            typeof(nmProjSettingsAuto).GetNestedType("CpuProfileBinder", BindingFlags.NonPublic), true);
        Func<object, System.Collections.ArrayList> roundTrip = o =>
        {
            var ms = new MemoryStream();
            new System.Runtime.Serialization.Formatters.Soap.SoapFormatter().Serialize(ms, o);
            ms.Position = 0;
            return (System.Collections.ArrayList)new System.Runtime.Serialization.Formatters.Soap.SoapFormatter { Binder = binder }.Deserialize(ms);
        };
        var cpu = new nmCPUDef { connection = new nmShared.lornetroTCPConnectionInfo { IP = "node1", Port = 20030 } };
        Assert.Equal("node1", ((nmShared.lornetroTCPConnectionInfo)((nmCPUDef)roundTrip(new System.Collections.ArrayList { cpu })[0]).connection).IP);
        Assert.Throws<System.Runtime.Serialization.SerializationException>(() => roundTrip(new System.Collections.ArrayList { new Uri("http://node1/") }));
    }

    // A start value that is not a number (a placeholder taken from the file) is read back as that text.
    [Fact]
    public void ParamDialogsReadAStartValueThatIsNotANumberAsText()
    {
        using (dlgParamNewSimple simple = new dlgParamNewSimple())
        using (dlgOutParamNew output = new dlgOutParamNew())
        {
            simple.InitValue = "***";
            output.InitValue = "***";
            Assert.Equal("***", simple.InitValue);
            Assert.Equal("***", output.InitValue);
        }
    }

    // A model below the first one moves up from the tree's menu, as the next one moves down.
    [Fact]
    public void AModelMovesUpInTheTree()
    {
        string dir = Run.TempDir();
        nmProjInfoCls p = MakeProject(dir);
        nmModelInfo second = new nmModelInfo();
        second.ID = p.IdNew(); second.Name = "Frame"; second.LocalPath = "frame.exe";
        p.AddModel(second, nmShared.lornetroTCPConnectionInfo.CreateDefault());
        p.SynchronizeModels();
        Form form = new Form { Width = 1000, Height = 700 };
        nmProjSettingsCtl ctl = new nmProjSettingsCtl { Dock = DockStyle.Fill };
        form.Controls.Add(ctl);
        string[] order = null;
        form.Shown += (s, e) =>
        {
            try
            {
                ctl.ProjInfoUpdate(ref p);
                Application.DoEvents();
                Control auto = View(ctl, "nmProjAuto");
                TreeView tree = (TreeView)auto.Controls.Find("pnlTrMainTrTemplates", true).First().Controls["trvMain"];
                tree.SelectedNode = All(tree.Nodes).First(n => n.Text == "Frame");
                auto.GetType().GetMethod("mniTvNodeMoveUp_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(auto, new object[] { null, EventArgs.Empty });
                Application.DoEvents();
                order = new[] { p.Models[0].Name, p.Models[1].Name };
            }
            finally
            {
                DisposeUnparented(ctl, new HashSet<object>());
                form.Close();
            }
        };
        Application.Run(form);

        Assert.Equal(new[] { "Frame", "Beam" }, order);
    }

    // A model replaced from a description file that fails to import stays in the project, and its dialog opens again.
    [Fact]
    public void AModelStaysWhenItsReplacementFailsToImport()
    {
        string dir = Run.TempDir();
        nmProjInfoCls p = MakeProject(dir);
        File.WriteAllText(Path.Combine(dir, "beam.mxml"), "not a model");
        Form form = new Form { Width = 1000, Height = 700 };
        nmProjSettingsCtl ctl = new nmProjSettingsCtl { Dock = DockStyle.Fill };
        form.Controls.Add(ctl);
        int dialogs = 0;
        string[] models = null;
        form.Shown += (s, e) =>
        {
            Timer t = new Timer { Interval = 200 };
            try
            {
                ctl.ProjInfoUpdate(ref p);
                Application.DoEvents();
                Control auto = View(ctl, "nmProjAuto");
                TreeView tree = (TreeView)auto.Controls.Find("pnlTrMainTrTemplates", true).First().Controls["trvMain"];
                // The model dialog takes the description file, then is cancelled; every question is answered Yes.
                Form answered = null;
                t.Tick += (o, a) =>
                {
                    Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x != form && x.Visible);
                    if (f == null || f == answered) return; // nothing shown, or the last answer not taken yet
                    answered = f;
                    if (f is dlgModelNew dlg)
                    {
                        if (dialogs++ == 0) dlg.ModelLocalPath = Path.Combine(dir, "beam.mxml").Replace('/', '\\'); // the dialog takes Windows paths
                        dlg.DialogResult = dialogs == 1 ? DialogResult.OK : DialogResult.Cancel;
                    }
                    else f.DialogResult = DialogResult.Yes;
                };
                t.Start();
                auto.GetType().GetMethod("ModelProperties", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(auto, new object[] { All(tree.Nodes).First(n => n.Text == "Beam") });
                models = p.Models.Cast<nmModelInfo>().Select(x => x.Name).ToArray();
            }
            finally
            {
                t.Dispose();
                DisposeUnparented(ctl, new HashSet<object>());
                form.Close();
            }
        };
        Application.Run(form);

        Assert.Equal(new[] { "Beam" }, models);
        Assert.Equal(2, dialogs);
    }

    // Another project handed in keeps no node selected in the old one: the node of the same id there is not selected.
    [Fact]
    public void AnotherProjectSelectsNoNodeOfTheOldSelectionsId()
    {
        nmProjInfoCls p = MakeProject(Run.TempDir());
        nmModelInfo frame = new nmModelInfo();
        frame.ID = p.IdNew(); frame.Name = "Frame"; frame.LocalPath = "frame.exe";
        p.AddModel(frame, nmShared.lornetroTCPConnectionInfo.CreateDefault());
        p.SynchronizeModels();
        nmProjInfoCls q = MakeProject(Run.TempDir());
        nmFileParamInfo len = q.Models[0].InFiles[0].Params.AddNew();
        len.ID = q.IdNew(); len.Name = "L"; len.Type = nmFileParamType.In; // the id of Frame in p
        q.SynchronizeModels();
        Form form = new Form { Width = 1000, Height = 700 };
        nmProjSettingsCtl ctl = new nmProjSettingsCtl { Dock = DockStyle.Fill };
        form.Controls.Add(ctl);
        List<string> selected = new List<string>();
        form.Shown += (s, e) =>
        {
            try
            {
                ctl.ProjInfoUpdate(ref p);
                Application.DoEvents();
                TreeView tree = (TreeView)View(ctl, "nmProjAuto").Controls.Find("pnlTrMainTrTemplates", true).First().Controls["trvMain"];
                tree.SelectedNode = All(tree.Nodes).First(n => n.Text == "Frame");
                tree.AfterSelect += (o, a) => selected.Add(a.Node.Text);
                nmProjInfoCls.ActiveProject = q;
                ctl.ProjInfoUpdate(ref q);
                Application.DoEvents();
            }
            finally
            {
                DisposeUnparented(ctl, new HashSet<object>());
                form.Close();
            }
        };
        Application.Run(form);

        Assert.NotEmpty(selected);
        Assert.DoesNotContain("L", selected);
    }

    // The transfer links page shows the project's models with their files and parameters.
    [Fact]
    public void TransferLinksPageShowsTheModels()
    {
        string dir = Run.TempDir();
        nmProjInfoCls p = MakeProject(dir);
        Form form = new Form { Width = 1000, Height = 700 };
        nmProjSettingsCtl ctl = new nmProjSettingsCtl { Dock = DockStyle.Fill };
        form.Controls.Add(ctl);
        string[] cells = null;
        form.Shown += (s, e) =>
        {
            try
            {
                ctl.ProjInfoUpdate(ref p);
                Application.DoEvents();
                Control auto = View(ctl, "nmProjAuto");
                Func<object, string, object> field = (o, name) => o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
                TabControl tabs = (TabControl)field(auto, "tabMain");
                TabPage page = (TabPage)field(auto, "tbpTransferLinks");
                tabs.TabPages.Add(page); // the page is taken out when the control is made
                tabs.SelectedTab = page;
                Application.DoEvents();
                DataGridView src = (DataGridView)field(field(auto, "transLinkEditor"), "dgvSrc");
                cells = src.Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<DataGridViewCell>()).Select(c => c.Value as string).ToArray();
            }
            finally
            {
                DisposeUnparented(ctl, new HashSet<object>());
                form.Close();
            }
        };
        Application.Run(form);

        Assert.Contains("Beam", cells);
        Assert.Contains("Mass", cells);
    }

    // ANSYS on Linux chosen while no SSH connection is stored closes the model dialog for the connection editor.
    [Fact]
    public void AnsysLinuxWithoutSshConnectionAsksForOne()
    {
        MakeProject(Run.TempDir()); // the dialog reads the active project
        nmShared.lornetroConnectionInfoHelper.SaveList(new List<nmShared.IConnectionInfo> { nmShared.lornetroTCPConnectionInfo.CreateDefault() });
        try
        {
            using (dlgModelNew dlg = new dlgModelNew(null))
            using (Timer t = new Timer { Interval = 200 })
            {
                t.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != dlg).ToArray()) f.Close(); }; // the message box
                t.Start();
                typeof(dlgModelNew).GetMethod("lvModelTypes_SelectedIndexChangedInternal", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(dlg, new object[] { new ListViewItem { Tag = nmModelTypeGuides.ANSYSModelL64 } });
                Assert.Equal(DialogResult.Retry, dlg.DialogResult);
            }
        }
        finally
        {
            File.Delete(Application.UserAppDataPath + "\\connections.xml");
        }
    }

    // A value written in the model's culture is told by that culture, whatever the user's one is.
    [Fact]
    public void NumbersAreDetectedInTheModelsCulture()
    {
        System.Globalization.CultureInfo user = System.Threading.Thread.CurrentThread.CurrentCulture;
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");
        try
        {
            System.Globalization.CultureInfo model = System.Globalization.CultureInfo.InvariantCulture;
            Assert.Equal(nmFileParamFormatType.Float, nmFileTypeDetector.FileParamTypeDetect("1.5", model));
            Assert.Equal(nmFileParamFormatType.Exponential, nmFileTypeDetector.FileParamTypeDetect("1.5E3", model));
        }
        finally
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = user;
        }
    }

    // A Creo value dropped in on a locale with a comma separator is read with its own dot: a float of two digits.
    [Fact]
    public void CreoValuesAreReadWithTheirDot()
    {
        nmProjInfoCls p = new nmProjInfoCls();
        nmModelInfo m = new nmModelInfo();
        nmDataFileInfo fin = m.InFiles.AddNew();
        fin.Name = "in"; fin.FileTempate = "";
        nmDataFileInfo fout = m.OutFiles.AddNew();
        fout.Name = "out"; fout.FileTempate = "";
        System.Globalization.CultureInfo user = System.Threading.Thread.CurrentThread.CurrentCulture;
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");
        try
        {
            using (var creo = new nmProjSettings.plugins.Creo_Parametric.nmCreoModel())
            {
                creo.ProjInfoUpdate(ref p);
                creo.FillUI(m);
                ListView lv = (ListView)creo.GetType().GetField("lvFoundInParams", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(creo);
                creo.GetType().GetMethod("AddParameter", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(creo, new object[] { "Len", "P|asm\\LEN|25.4", fin, lv });
            }
        }
        finally
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = user;
        }
        Assert.Equal(nmFileParamFormatType.Float, fin.Params[0].Format.FormatType);
        Assert.Equal(2, fin.Params[0].Format.Precision);
    }

    // Two models of one name, and two input files of one name in a model, each keep the tree build going.
    [Fact]
    public void TheTreeIsBuiltWithRepeatedNames()
    {
        string dir = Run.TempDir();
        nmProjInfoCls p = MakeProject(dir);
        nmDataFileInfo again = p.Models[0].InFiles.AddNew();
        again.ID = p.IdNew(); again.Name = "in"; again.LocalPath = Path.Combine(dir, "in2.txt");
        nmFileParamInfo l = again.Params.AddNew();
        l.ID = p.IdNew(); l.Name = "L"; l.Type = nmFileParamType.In;
        nmModelInfo second = new nmModelInfo();
        second.ID = p.IdNew(); second.Name = "Beam"; second.LocalPath = "beam2.exe";
        p.AddModel(second, nmShared.lornetroTCPConnectionInfo.CreateDefault());
        p.SynchronizeModels();
        using (TreeView tree = new TreeView())
        {
            nmTvMainHelper.Update(tree, p, true, true, true, true);
            Assert.Equal(2, All(tree.Nodes).Count(n => n.Text == "Beam"));
        }
    }

    // A SolidWorks line with a unit is shown checked when its parameter is set, and a line of a type
    // without a unit is listed as well.
    [Fact]
    public void SolidWorksLinesWithAndWithoutUnitAreListed()
    {
        nmDataFileInfo f = new nmDataFileInfo();
        f.FileTempate = "L1= 25.4 | 17 # length\nN= 3 | 3 # count";
        f.RefPoints.Add(new nmRefPoint { Name = "L1=", ID = 5 });
        f.Params.AddNew().RefPointID = 5;
        using (nmSWParamsCtl ctl = new nmSWParamsCtl())
        {
            ListView lv = (ListView)typeof(nmSWParamsCtl).GetField("lvFoundInParams", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctl);
            typeof(nmSWParamsCtl).GetMethod("FindParams", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string), typeof(ListView), typeof(string) }, null)
                .Invoke(ctl, new object[] { f.FileTempate, lv, "" });
            typeof(nmSWParamsCtl).GetMethod("SynchronizeParamsUseCheck", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ctl, new object[] { f, f.Params, lv });
            Assert.Equal(new[] { "L1: m", "N" }, lv.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
            Assert.True(lv.Items[0].Checked);
        }
    }

    // The KOMPAS-3D export options open for a model whose project is not chosen yet.
    [Fact]
    public void KompasOptionsTakeAnEmptyProjectName()
    {
        using (nmProjSettings.plugins.КОМПАС3D.dlgKOMPASParams dlg = new nmProjSettings.plugins.КОМПАС3D.dlgKOMPASParams())
        {
            dlg.Params = new nmProjSettings.plugins.КОМПАС3D.AdditCMPSParams { sProjectFileName = "" };
            Assert.Equal("", dlg.Params.sProjectFileName);
        }
    }
}
