using System;
using System.IO;
using System.Windows.Forms;
using nmShared2;
using nmSharedConst;
using nmWinControls;
using Tests;
using Xunit;

public class nmShared2Tests
{
    static nmShared2Tests() { Ui.Init(); }

    [Fact]
    public void OverwriteIsAskedOnlyForAnExistingFile()
    {
        string dir = Run.TempDir(), file = Path.Combine(dir, "a.gre");
        bool missing = false, refused = true;
        int boxes = 0;
        var owner = new nmForm();
        Ui.Show(owner, () =>
        {
            missing = nmFileHelper.CheckFileExistsAndPrompOverWrite(owner, file);
            File.WriteAllText(file, "x");
            Ui.OnNextForm(owner, box => { boxes++; Ui.Find<Button>(box, b => b.Text == "No").PerformClick(); });
            refused = nmFileHelper.CheckFileExistsAndPrompOverWrite(owner, file);
        });
        Assert.True(missing);
        Assert.False(refused);
        Assert.Equal(1, boxes);
    }

    [Fact]
    public void DosTextGoesThroughCodePage866()
    {
        byte[] bytes = nmFileHelper.StringToByteArray("Пуск", nmFileEncoding.nmFileEncDos);
        Assert.Equal(new byte[] { 0x8F, 0xE3, 0xE1, 0xAA }, bytes);
        Assert.Equal("Пуск", nmFileHelper.StringFromByteArray(bytes, nmFileEncoding.nmFileEncDos));
        Assert.Equal("", nmFileHelper.StringFromByteArray(null, nmFileEncoding.nmFileEncDos));
    }

    [Fact]
    public void FilesAreEqualByNamesUnderTheirRootsAndWriteTimes()
    {
        string a = Run.TempDir(), b = Run.TempDir();
        string fa = Path.Combine(a, "m.x"), fb = Path.Combine(b, "M.X");
        File.WriteAllText(fa, "1");
        File.WriteAllText(fb, "2");
        DateTime t = new DateTime(2020, 1, 1);
        File.SetLastWriteTime(fa, t);
        File.SetLastWriteTime(fb, t);
        Assert.True(nmFileHelper.FilesIsEqual(a, b, new[] { fa }, new[] { fb }));
        Assert.False(nmFileHelper.FilesIsEqual(a, b, new[] { fa }, new[] { fb }, false));
        File.SetLastWriteTime(fb, t.AddSeconds(5));
        Assert.False(nmFileHelper.FilesIsEqual(a, b, new[] { fa }, new[] { fb }));
        Assert.True(nmFileHelper.DeleteFile(fb));
        Assert.False(File.Exists(fb));
    }
}
