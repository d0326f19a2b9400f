using System.Diagnostics;
using System.IO;
using Tests;
using Xunit;

public class RendaRiaTests
{
    // The module in a folder of its own (exe, its .config, the Excel stand-in, the resource reader of its icon),
    // with a stand-in workbook and the in_outparams.dat that the main program writes beside in.dat.
    static string Module(out string book)
    {
        string dir = Run.TempDir();
        foreach (string f in new[] { "RendaRia.exe", "RendaRia.exe.config", "Microsoft.Office.Interop.Excel.dll", "Microsoft.Vbe.Interop.dll",
                                     "System.Resources.Extensions.dll", "System.Memory.dll", "System.Runtime.CompilerServices.Unsafe.dll" })
            File.Copy(Path.Combine(Run.BinDir, f), Path.Combine(dir, f));
        book = Path.Combine(dir, "model.xls");
        File.WriteAllText(book, "[Sheet1]\nA1 = 1\nB1 = 2\nC1 = =A1*B1+1\nB4 = 9\nC3 = =A3+B3*10+A4*100+B4*1000\nmacro Calc: D1 = C1*10\n");
        File.WriteAllText(Path.Combine(dir, "in_outparams.dat"), "IOSO Excel integration output file\n\r" +
            "IOSOEXFILEOUTPARAM|1|z|Sheet1|$C$1|0|0\r\nIOSOEXFILEOUTPARAM|1|w|Sheet1|$D$1|0|0\r\nIOSOEXFILEOUTPARAM|1|t|Sheet1|$C$3|0|0\r\n");
        return dir;
    }

    // in.dat as the main program writes it for a workbook added to an Excel model (saved after the calculation).
    static void InDat(string dir, string book)
    {
        File.WriteAllText(Path.Combine(dir, "in.dat"), "IOSO Excel integration input file\n\rIOSOEXFILEMAXID|1\r\n" +
            "IOSOEXFILE|1|" + book + "\r\nIOSOEXFILEPROPS|1|UpdateLinks|False\r\nIOSOEXFILEPROPS|1|SaveFileAfterCalc|True\r\n" +
            "IOSOEXFILEMACRO|1|Calc\r\nIOSOEXFILEINPARAM|1|x|Sheet1|$A$1|0|3\r\nIOSOEXFILEINPARAM|1|y|Sheet1|$B$1|0|4.5\r\n" +
            "IOSOEXFILEINPARAM|1|v|Sheet1|$A$3|0|Array:1;2#3\r\n");
    }

    [Fact]
    public void CalcWritesOutputsThatFollowInputsAndMacros()
    {
        string dir = Module(out string book);
        InDat(dir, book);
        Run.Exe(Path.Combine(dir, "RendaRia.exe"), "", dir);
        Assert.False(File.Exists(Path.Combine(dir, "err.dat")));
        Assert.Equal("IOSOEXFILEOUTPARAM|1|z|Sheet1|$C$1|0|14.5\r\nIOSOEXFILEOUTPARAM|1|w|Sheet1|$D$1|0|145\r\nIOSOEXFILEOUTPARAM|1|t|Sheet1|$C$3|0|321\r\n",
            File.ReadAllText(Path.Combine(dir, "out.dat")).TrimStart('\uFEFF'));
        Assert.Contains("A1 = 3", File.ReadAllText(book));
    }

    [Fact]
    public void MissingWorkbookEndsWithErrDat()
    {
        string dir = Module(out string book);
        InDat(dir, Path.Combine(dir, "absent.xls"));
        Run.Exe(Path.Combine(dir, "RendaRia.exe"), "", dir);
        Assert.False(File.Exists(Path.Combine(dir, "out.dat")));
        Assert.Contains("absent.xls", File.ReadAllText(Path.Combine(dir, "err.dat")));
    }

    [Fact]
    public void PollingModeEndsWithErrDatWhenAWorkbookIsMissing()
    {
        string dir = Module(out string book);
        InDat(dir, Path.Combine(dir, "absent.xls"));
        var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "RendaRia.exe") + "\" /RFC") { UseShellExecute = false, WorkingDirectory = dir };
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        using (var p = Process.Start(psi))
        {
            bool exited = p.WaitForExit(60000); // the error exit from the polling thread must not wait on the Closing handler that joins it
            if (!exited) p.Kill();
            Assert.True(exited);
        }
        Assert.Contains("absent.xls", File.ReadAllText(Path.Combine(dir, "err.dat")));
    }
}
