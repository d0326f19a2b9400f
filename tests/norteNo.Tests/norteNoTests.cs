using System;
using System.IO;
using nmSharedConst;
using norteNo;
using Tests;
using Xunit;

public class norteNoTests
{
    class RegInfoReader : nmRegInfo
    {
        public RegInfoReader() : base(null, true, false) { }
        public void Read(string dir) => GetRegInfo(2, null, "", dir);
    }

    // Register writes the activation request (request code, then this machine's hardware description) and
    // grants nothing: reading the registration is still refused and no activation is loaded.
    [Fact]
    public void RegisterWritesTheRequestFileAndGrantsNoLicence()
    {
        string dir = Run.TempDir(), log = Path.Combine(Run.BinDir, nmLogFileName.RegInfo);
        int before = File.Exists(log) ? File.ReadAllText(log).Length : 0;
        var reg = new RegInfoReader();

        reg.Register("1.0", Path.Combine(dir, "Reg_Info"));
        reg.Read(dir + "/");

        string act = Assert.Single(Directory.GetFiles(dir));
        Assert.Equal("Act_Info_" + BitConverter.ToString(nmActivationHelper.GenerateProgIDByHWIDUniqCode()) + "_1.0.act", Path.GetFileName(act));
        string[] lines = File.ReadAllLines(act);
        Assert.Equal(BitConverter.ToString(nmActivationHelper.GenerateActivationRequestCode()), lines[0]);
        Assert.Equal("MachineId=" + File.ReadAllText("/etc/machine-id").Trim(), lines[1]);
        Assert.Equal("HostName=" + Environment.MachineName, lines[2]);
        string text = File.ReadAllText(log).Substring(before);
        Assert.Contains("End GetRegInfo 1", text);
        Assert.Contains("GetRegInfo failed (iLRKey2)", text);
        Assert.False(nmRegInfo.IsActivated());
    }
}
