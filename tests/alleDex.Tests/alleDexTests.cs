using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Tests;
using Xunit;

public class alleDexTests
{
    static alleDexTests()
    {
        // The MUI library lies in bin/MUI/English, where the program finds it.
        AppDomain.CurrentDomain.AssemblyResolve += (o, e) =>
        {
            string path = Path.Combine(Run.BinDir, "MUI", "English", new AssemblyName(e.Name).Name + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        };
    }

    static object Field(object o, string name)
    {
        return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    [Fact]
    public void ParseShowsTheSdsTree()
    {
        string dir = Run.TempDir(), sds = Path.Combine(dir, "t.sds");
        File.WriteAllText(sds, "Task\n  Name = \"Demo\"\n  Model\n    Name = \"M\"\n  End\nEnd\n");
        Form form = new alleDex.frmMain();
        form.Show();
        ((TextBox)Field(form, "dfFile")).Text = sds;
        ((Button)Field(form, "pbLoad")).PerformClick();
        Application.DoEvents();
        TreeView tv = (TreeView)Field(form, "tvMain");
        TreeNode task = tv.Nodes[0].Nodes[0];
        Assert.Equal(2, task.Nodes.Count);
        Assert.Contains("Demo", task.Nodes[0].Text);
        Assert.StartsWith("Name = M", task.Nodes[1].Nodes[0].Text);
        form.Dispose();
    }
}
