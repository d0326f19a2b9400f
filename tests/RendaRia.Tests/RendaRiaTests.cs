using RendaRia;
using Xunit;

public class RendaRiaTests
{
    // The text form of an "Array:" input that SetInParams writes into a block of cells.
    [Fact]
    public void ParseToArraySplitsRowsAndCellsPaddingShortRows()
    {
        object[,] a = frmRendaRia.ParseToArray("1;2.5# #3;x;");
        Assert.Equal(new[] { 2, 3 }, new[] { a.GetLength(0), a.GetLength(1) });
        Assert.Equal(new object[] { 1.0, 2.5, null, 3.0, "x", null }, new[] { a[0, 0], a[0, 1], a[0, 2], a[1, 0], a[1, 1], a[1, 2] });
        Assert.Equal("", frmRendaRia.ParseToArray("  ")[0, 0]);
    }
}
