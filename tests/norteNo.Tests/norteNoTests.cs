using System.IO;
using nmSharedConst;
using norteNo;
using Tests;
using Xunit;

public class norteNoTests
{
    // The activation request needs the licence engine's registration code: its stand-in refuses, so no
    // Act_Info_*.act file is written and the refusal is in the RegInfo log.
    [Fact]
    public void RegisterWritesNoRequestFileWhenTheEngineRefuses()
    {
        string dir = Run.TempDir(), log = Path.Combine(Run.BinDir, nmLogFileName.RegInfo);
        long before = File.Exists(log) ? new FileInfo(log).Length : 0;

        new nmRegInfo(null, true, false).Register("1.0", Path.Combine(dir, "Reg_Info"));

        Assert.Empty(Directory.GetFiles(dir));
        string text = File.ReadAllText(log);
        Assert.Contains("GetRegInfo failed 2 (iLRKey1)", text.Substring((int)before));
    }
}
