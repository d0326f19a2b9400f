using Tests;
using Xunit;

public class ACT_HelperTests
{
    // Mono reads no machine-level environment variables, so no Workbench is ever found here.
    [Fact]
    public void TestModeExitsOneWhenWorkbenchIsNotFound()
    {
        Assert.Equal(1, Run.Exe("ACT_Helper.exe", "/TEST /VER=180").Code);
    }

    [Fact]
    public void InstallWithoutExtensionIsRefused()
    {
        var r = Run.Exe("ACT_Helper.exe", "/INSTALL /VER=180");
        Assert.Equal(0, r.Code);
        Assert.Contains("Incorrect command-line arguments.", r.Output);
    }
}
