using System.IO;
using nmExcelRichExportSupport;
using Tests;
using Xunit;

public class nmExcelRichExportSupportTests
{
    [Fact]
    public void WritesTheProjectHeadersAndTheOutputAndSyntheticBlocksSideBySide()
    {
        string dir = Run.TempDir(), book = Path.Combine(dir, "book.xls");
        File.WriteAllText(Path.Combine(dir, "in.txt"), "N\tx1\tx2\r\n1\t0.5\t0.25\r\n");
        File.WriteAllText(Path.Combine(dir, "out.txt"), "N\tf1\r\n1\t10\r\n2\t20\r\n");
        File.WriteAllText(Path.Combine(dir, "syn.txt"), "N\ts1\r\n1\t7\r\n");
        ExcelExportHelper.RunExport("Proj", Path.Combine(dir, "in.txt"), Path.Combine(dir, "out.txt"), Path.Combine(dir, "syn.txt"), book);
        Assert.Equal(new[] { "[Sheet1]", "B2 = Proj", "B4 = N", "C4 = x1", "D4 = x2", "B6 = 1", "C6 = 0.5", "D6 = 0.25", "E3 = Outputs", "E4 = f1", "E6 = 10", "E7 = 20",
            "F3 = Synthetic", "F4 = s1", "F6 = 7" }, File.ReadAllLines(book));
    }
}
