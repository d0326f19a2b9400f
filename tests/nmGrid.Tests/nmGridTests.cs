using System;
using System.IO;
using System.Windows.Forms;
using nmGrid;
using nmShared;
using Tests;
using Xunit;

public class nmGridTests
{
    static nmGridTests() { Ui.Init(); }

    /// <summary>Shows a vertical grid of a header row and three data rows, then runs act on it.</summary>
    static void WithGrid(Action<nmGridCtl> act)
    {
        var f = new Form { Width = 640, Height = 360 };
        var g = new nmGridCtl { Dock = DockStyle.Fill };
        f.Controls.Add(g);
        Ui.Show(f, () =>
        {
            g.HeaderOrientation = nmGridHeaderOrientation.Vertical;
            g.FlagsOfUserOperationsEnabled = (int)nmFlagsOfUserOperationsEnabled.All;
            g.ValueArr = new object[,] { { "Name", "X", "Y" }, { "a", 1.5, 2.25 }, { "b", 3.0, -4.125 }, { "c", 10.0, 0.5 } };
            var cols = new nmGridColumnInfo[3];
            for (int i = 0; i < 3; i++) { cols[i] = new nmGridColumnInfo(false); cols[i].Format = i == 0 ? "g" : "F3"; }
            g.ColumnArr = cols;
            g.InitGrid();
            g.GridUpdateView();
            act(g);
        });
    }

    static string Row(nmGridCtl g, int r) => string.Join("|", g.ValueArr[r, 0], g.ValueArr[r, 1], g.ValueArr[r, 2]);

    [Fact]
    public void FilledGridShowsHeaderAndFormattedValuesInTheFlexGrid()
    {
        string shown = null;
        WithGrid(g =>
        {
            var fg = g.Grid.Grid;
            for (int r = 0; r < fg.Rows; r++)
                for (int c = 0; c < fg.Cols; c++) shown += fg.get_TextMatrix(r, c) + (c + 1 < fg.Cols ? "|" : "\n");
        });
        Assert.Equal("Name|X|Y\na|1.500|2.250\nb|3.000|-4.125\nc|10.000|0.500\n", shown);
    }

    [Fact]
    public void ExportsTheValuesToATabSeparatedTextFile()
    {
        string path = Path.Combine(Run.TempDir(), "grid.txt");
        WithGrid(g => g.MenuGridExportToTextFile(path, false));
        Assert.Equal("Name\tX\tY\r\na\t1.5\t2.25\r\nb\t3\t-4.125\r\nc\t10\t0.5\r\n", File.ReadAllText(path));
    }

    [Fact]
    public void HtmlExportHoldsOneTableRowPerGridRow()
    {
        string html = null;
        WithGrid(g => html = g.GetGridInHTML(false, true));
        Assert.Equal(4, html.Split(new[] { "<tr>" }, StringSplitOptions.None).Length - 1);
        Assert.Contains(">-4.125<", html);
        Assert.Contains(">Name<", html);
    }

    [Fact]
    public void CopiedRowPastesOverTheSelectedRow()
    {
        string clip = null, pasted = null, untouched = null;
        WithGrid(g =>
        {
            g.Grid.Row = 1; g.Grid.Col = 0; g.Grid.RowSel = 1; g.Grid.ColSel = 2;
            g.MenuGridCopy();
            clip = Clipboard.GetText();
            g.Grid.Row = 3; g.Grid.Col = 0; g.Grid.RowSel = 3; g.Grid.ColSel = 2;
            g.MenuGridPaste(false);
            pasted = Row(g, 3);
            untouched = Row(g, 2);
        });
        Assert.Equal("a\t1.5\t2.25", clip.TrimEnd('\r', '\n'));
        Assert.Equal("a|1.5|2.25", pasted);
        Assert.Equal("b|3|-4.125", untouched);
    }

    [Fact]
    public void AddsAnEmptyRowAndDeletesTheCurrentOne()
    {
        int afterAdd = 0;
        string rows = null;
        WithGrid(g =>
        {
            g.MenuGridRowAdd();
            afterAdd = g.RowCount;
            g.Grid.Row = 2; g.Grid.Col = 1;
            g.MenuGridRowDelete();
            rows = string.Join(";", Row(g, 1), Row(g, 2), Row(g, 3));
        });
        Assert.Equal(5, afterAdd);
        Assert.Equal("a|1.5|2.25;c|10|0.5;||", rows);
    }

    [Fact]
    public void CopyAndCutTakeTheVisibleColumnsWhenOneIsHidden()
    {
        string copied = null, cut = null, row = null;
        WithGrid(g =>
        {
            g.Grid.Row = 1; g.Grid.Col = 1; g.Grid.RowSel = 1; g.Grid.ColSel = 1;
            g.MenuGridColHide();
            g.Grid.Row = 1; g.Grid.Col = 0; g.Grid.RowSel = 1; g.Grid.ColSel = 1;
            g.MenuGridCopy();
            copied = Clipboard.GetText();
            g.Grid.Row = 2; g.Grid.Col = 1; g.Grid.RowSel = 2; g.Grid.ColSel = 1;
            g.MenuGridCut();
            cut = Clipboard.GetText();
            row = Row(g, 2);
        });
        Assert.Equal("a\t2.25", copied.TrimEnd('\r', '\n'));
        Assert.Equal("-4.125", cut.TrimEnd('\r', '\n'));
        Assert.Equal("b|3|", row);
    }

    [Fact]
    public void AppendingNarrowerRowsKeepsTheExistingColumns()
    {
        string first = null, added = null;
        WithGrid(g =>
        {
            g.ValueArrAddRange(new object[,] { { "d", 7.0 } });
            first = Row(g, 1);
            added = Row(g, 4);
        });
        Assert.Equal("a|1.5|2.25", first);
        Assert.Equal("d|7|", added);
    }

    // The grid's context menu shows Cut only where both cut (Delete) and Copy are allowed.
    [Theory]
    [InlineData((int)(nmFlagsOfUserOperationsEnabled.Delete | nmFlagsOfUserOperationsEnabled.Copy), true)]
    [InlineData((int)nmFlagsOfUserOperationsEnabled.Delete, false)]
    [InlineData((int)nmFlagsOfUserOperationsEnabled.Copy, false)]
    [InlineData(0, false)]
    public void ContextMenuShowsCutOnlyWhereCutAndCopyAreAllowed(int flags, bool shown)
    {
        bool available = !shown;
        WithGrid(g =>
        {
            g.FlagsOfUserOperationsEnabled = flags;
            typeof(nmGridCtl).GetMethod("mnuGrid_Popup", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(g, new object[] { null, EventArgs.Empty });
            available = ((ToolStripMenuItem)typeof(nmGridCtl).GetField("mniGridCutRow", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .GetValue(g)).Available;
        });
        Assert.Equal(shown, available);
    }

    [Fact]
    public void DraggingEitherScrollBarThumbRaisesAfterGridScroll()
    {
        string got = "";
        WithGrid(g =>
        {
            g.AfterGridScroll += (s, v) => got += v ? "V" : "H";
            g.WindowProc(IntPtr.Zero, /*WM_VSCROLL*/ 0x0115, /*SB_THUMBTRACK*/ 8, 0);
            g.WindowProc(IntPtr.Zero, /*WM_HSCROLL*/ 0x0114, /*SB_THUMBTRACK*/ 8, 0);
        });
        Assert.Equal("VH", got);
    }
}
