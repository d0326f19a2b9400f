using System;
using System.IO;
using norteNo;
using Tests;
using Xunit;

public class actSvrTests
{
    static readonly string Installed = Path.Combine(Run.BinDir, "Access", "IOSO_ACT.LIC");

    static (int Code, string Output) ActSvr(string code, string licFile, string mode)
    {
        return Run.Exe("actSvr.exe", $"\"0|{code}|\\\"{licFile}\\\"|{mode}\"");
    }

    // "L" (licence server): the file goes to Access\IOSO_ACT.LIC and its code to HKLM ActCode, which the
    // server's activation check compares with the installed file.
    [Fact]
    public void InstallsTheLicenceFileAndRegistersItsCodeForTheServer()
    {
        string lic = Path.Combine(Run.TempDir(), "server.lic");
        File.WriteAllText(lic, "licence file");
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Run.TempDir());
        try
        {
            Assert.Equal(0, ActSvr(BitConverter.ToString(nmActivationHelper.GetCrc32(lic)), lic, "L").Code);
            Assert.Equal("licence file", File.ReadAllText(Installed));
            Assert.True(nmActivationHelper.IsLServerLicFileActivated(Installed));

            File.AppendAllText(Installed, "!");
            Assert.False(nmActivationHelper.IsLServerLicFileActivated(Installed));
        }
        finally
        {
            File.Delete(Installed);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", null);
        }
    }

    [Fact]
    public void ReportsAMissingLicenceFile()
    {
        string missing = Path.Combine(Run.TempDir(), "missing.lic");
        var r = ActSvr("01-02-03-04", missing, "I");
        Assert.Contains("Could not find file", r.Output);
        Assert.Contains("missing.lic", r.Output);
        Assert.False(File.Exists(Installed));
    }
}
