using System.IO;
using Tests;
using Xunit;

public class ZalteVioTests
{
    [Fact]
    public void CopiesThenDeletesOnQuotesOnlySource()
    {
        string dir = Run.TempDir(), src = Path.Combine(dir, "a.lic"), dst = Path.Combine(dir, "b.lic");
        File.WriteAllText(src, "one");
        File.WriteAllText(dst, "old");
        Assert.Equal(0, Run.Exe("ZalteVio.exe", $"\"{src}\" \"{dst}\"").Code);
        Assert.Equal("one", File.ReadAllText(dst));
        Assert.Equal(0, Run.Exe("ZalteVio.exe", $"\"\\\"\\\"\" \"{dst}\"").Code);
        Assert.False(File.Exists(dst));
    }

    [Fact]
    public void MissingArgumentExitsMinusOne()
    {
        Assert.Equal(255, Run.Exe("ZalteVio.exe", "").Code);
    }
}
