using System.Drawing;
using System.Windows.Forms;
using nmTextView;
using Xunit;

public class nmTextViewTests
{
    /// <summary>Counts the dark (text) and blue (highlight) pixels that the viewer shows on screen.</summary>
    static (int Dark, int Blue) Pixels(Control v)
    {
        v.Refresh();
        Application.DoEvents();
        using (var bmp = new Bitmap(v.Width, v.Height))
        {
            using (Graphics g = Graphics.FromImage(bmp))
                g.CopyFromScreen(v.PointToScreen(Point.Empty), Point.Empty, v.Size);
            int dark = 0, blue = 0;
            for (int x = 0; x < bmp.Width; x++)
                for (int y = 0; y < bmp.Height; y++)
                {
                    Color c = bmp.GetPixel(x, y);
                    if (c.R < 80 && c.G < 80 && c.B < 80) dark++;
                    if (c.B > 200 && c.R < 60 && c.G < 60) blue++;
                }
            return (dark, blue);
        }
    }

    [Fact]
    public void ShowsTheTextWithItsHighlightedElementAndFindsTheElementByTag()
    {
        (int Dark, int Blue) shown = (0, 0), removed = (0, 0);
        int line = -1, col = -1;
        var f = new Form { Size = new Size(400, 200) };
        var v = new nmTextViewer { Dock = DockStyle.Fill };
        f.Controls.Add(v);
        object tag = new object();
        f.Shown += (s, e) =>
        {
            v.Text = "alpha\r\nbeta gamma\r\n";
            v.ElemList.Add(new nmTextViewerSelection(new Point(5, 1), new Point(9, 1), Color.White, Color.Blue, tag));
            shown = Pixels(v);
            v.Select(tag);
            line = v.CurrentLineIndex;
            col = v.CurrentCharIndex;
            v.RemoveElems(tag);
            removed = Pixels(v);
            f.Close();
        };
        Application.Run(f);
        Assert.True(shown.Dark > 50, "no text drawn");
        Assert.True(shown.Blue > 50, "no highlight drawn");
        Assert.Equal((1, 5), (line, col));
        Assert.Equal(0, removed.Blue);
    }

    [Fact]
    public void CharIndexesRunAcrossLineBreaks()
    {
        using (var f = new Form())
        {
            var v = new nmTextViewer();
            f.Controls.Add(v);
            f.Show();
            v.Text = "ab\r\ncd\r\nxyz";
            Assert.Equal(3, v.Lines.Count);
            Assert.Equal(new Point(0, 1), v.PositionFromTotalCharIndex(4));
            Assert.Equal(new Point(1, 2), v.PositionFromTotalCharIndex(9));
            v.Select(1, 4);
            Assert.Equal("b\r\nc", v.SelectedText);
        }
    }

    [Fact]
    public void EmptyLinesBetweenLineFeedsAreKept()
    {
        var lines = new nmLineList("ab\n\ncd\n\n\nef");
        Assert.Equal(new[] { "ab", "", "cd", "", "", "ef" }, lines.ToStringArray());
        Assert.Equal("f", lines.Substring(5, 1, 2));
    }

    [Fact]
    public void ACopyOfTheLinesHoldsTheSameLinesAndAnEmptyListCopiesEmpty()
    {
        var lines = new nmLineList("ab\r\ncd");
        nmLineList copy = lines.CreateCopy();
        lines.Clear();
        Assert.Equal(new[] { "ab", "cd" }, copy.ToStringArray());
        Assert.Equal(0, lines.CreateCopy().Count);
    }

    [Fact]
    public void AClickRightOfAOneCharacterLinePutsTheCaretAfterIt()
    {
        using (var f = new Form())
        {
            var v = new nmTextViewer { Dock = DockStyle.Fill };
            f.Controls.Add(v);
            f.Show();
            v.Text = "a\r\nbcd";
            Point px = new Point(100, 0);
            Assert.Equal(new Point(1, 0), v.PixelToCharPos(ref px));
        }
    }
}
