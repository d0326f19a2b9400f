using System.Linq;
using System.Windows.Forms;
using nmMain;
using nmMUI;
using nmProjInfo;
using nmSharedConst;
using Xunit;

public class iosoParamTests
{
    // The project page, the input file's text "1.5;2.5" (x1, x2) and "3.5" on its second line (a field no parameter
    // covers) selected, its context menu's "Add input parameter": the project's results go (both questions answered
    // OK), the new parameter's dialog is answered with the name x3, and x3 is an input of the file, at line 2, after
    // save and reload.
    [Fact]
    public void InputParameterAddedFromTheFilesTextIsKept()
    {
        iosoRunTests.WithProject((ctl, boxes) =>
        {
            nmDataFileInfo fin = ctl.ProjInfo.Models[0].InFiles[0];
            var text = FileText(ctl, fin, out var page);
            text.Select(8, 3);
            Assert.Equal("3.5", text.SelectedText);
            iosoSettingsTests.OnDialog<nmProjSettings.dlgParamNew>(d =>
            {
                d.ParamName = "x3";
                iosoSettingsTests.Field<Button>(d, "pbOk").PerformClick();
            });
            page.DoMainVerb(nmProjSettingsAutoVerbs.AddParamIn);
            Assert.Equal(nmMUISupport.nmProjInfoHelperCheckBeforeChangeProjSettingsConfirmTextCritical, boxes.First());
            nmFileParamInfo x3 = fin.Params.Cast<nmFileParamInfo>().Single(p => p.Name == "x3");
            Assert.Equal(nmFileParamType.In, x3.Type);
            Assert.Equal(1, x3.LineNumber);
            string saved = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ctl.ProjInfo.ProjFilePath), "beam2.opm");
            ctl.ProjInfo.SaveToBinaryFile(saved, false);
            nmProjInfoCls.UnlockSource();
            Assert.Equal(nmFileParamType.In, nmProjInfoCls.LoadFromBinaryFile(saved).Models[0].InFiles[0].Params.Cast<nmFileParamInfo>().Single(p => p.Name == "x3").Type);
        }, true, inText: "1.5;2.5\n3.5", answer: ResultsGo);
    }

    // Both questions before the results go: this change deletes them, and really.
    static bool ResultsGo(Form box, string msg)
    {
        if (msg != nmMUISupport.nmProjInfoHelperCheckBeforeChangeProjSettingsConfirmTextCritical && msg != nmMUISupport.nmProjInfoHelperCheckBeforeChangeProjSettingsConfirmReallyText) return false;
        box.DialogResult = DialogResult.OK;
        return true;
    }

    // As above on the output file, its text "0;0" (y1, y2) and "Stress = 0" below: the 0 of Stress selected, "Add
    // output parameter" answered with the name Stress: Stress is an output of the file, at line 2.
    [Fact]
    public void OutputParameterIsAddedFromTheFilesText()
    {
        iosoRunTests.WithProject((ctl, boxes) =>
        {
            nmDataFileInfo fout = ctl.ProjInfo.Models[0].OutFiles[0];
            System.IO.File.WriteAllText(fout.LocalPath, "0;0\nStress = 0");
            var text = FileText(ctl, fout, out var page);
            text.Select(13, 1);
            Assert.Equal("0", text.SelectedText);
            iosoSettingsTests.OnDialog<nmProjSettings.dlgOutParamNew>(d =>
            {
                d.ParamName = "Stress";
                iosoSettingsTests.Field<Button>(d, "pbOk").PerformClick();
                if (d.DialogResult != DialogResult.OK) d.Close(); // an OK it refuses leaves it open
            });
            page.DoMainVerb(nmProjSettingsAutoVerbs.AddParamOut);
            nmFileParamInfo stress = fout.Params.Cast<nmFileParamInfo>().Single(p => p.Name == "Stress");
            Assert.Equal(nmFileParamType.Out, stress.Type);
            Assert.Equal(1, stress.LineNumber);
        }, true, answer: ResultsGo);
    }

    // The project page, x1 selected in its tree, its context menu's Remove, OK on "Remove parameter x1?" (and on the
    // results' questions): x1's node leaves the tree.
    [Fact]
    public void RemovedParameterLeavesTheTree()
    {
        iosoRunTests.WithProject((ctl, boxes) =>
        {
            var tree = Tree(ctl, out var page);
            tree.SelectedNode = Nodes(tree.Nodes).First(n => n.Text == "x1");
            iosoSettingsTests.Field<ToolStripMenuItem>(page, "mniTvNodeRemove").PerformClick();
            Assert.Contains(string.Format(nmMUISupport.nmProjSettingsAutoFileParamRemoveConfirm, "x1"), boxes);
            Assert.DoesNotContain(Nodes(tree.Nodes), n => n.Text == "x1");
        }, answer: (box, msg) => { box.DialogResult = DialogResult.OK; return true; });
    }

    // The project page's tree.
    internal static TreeView Tree(nmMainCtl ctl, out nmProjSettings.nmProjSettingsAuto page)
    {
        ctl.nmNvgPnlButtonPress(nmNvgState.Project);
        page = Tests.Ui.Find<nmProjSettings.nmProjSettingsAuto>(ctl, c => true);
        return iosoSettingsTests.Field<TreeView>(page, "trvMain");
    }

    // The project page with the file selected in its tree: the text of the file's template.
    static nmTextView.nmTextViewer FileText(nmMainCtl ctl, nmDataFileInfo file, out nmProjSettings.nmProjSettingsAuto page)
    {
        var tree = Tree(ctl, out page);
        tree.SelectedNode = Nodes(tree.Nodes).First(n => n.Text == file.Name);
        Application.DoEvents();
        return iosoSettingsTests.Field<nmTextView.nmTextViewer>(page, "dfFileText");
    }

    internal static System.Collections.Generic.IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes) =>
        nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));
}
