using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using nmProjInfo;
using nmProjSettings;
using Tests;
using Xunit;

public class nmProjSettingsExchangeTests
{
    static nmProjSettingsExchangeTests()
    {
        // The MUI library lies in bin/MUI/English, where the programs find it.
        AppDomain.CurrentDomain.AssemblyResolve += (o, e) =>
        {
            string path = Path.Combine(Run.BinDir, "MUI", "English", new AssemblyName(e.Name).Name + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        };
        WindowsFormsSynchronizationContext.AutoInstall = false;
    }

    static Control View(nmProjSettingsCtl ctl, string name)
    {
        return (Control)typeof(nmProjSettingsCtl).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctl);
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
}
