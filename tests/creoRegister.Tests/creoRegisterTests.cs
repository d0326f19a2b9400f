using System;
using System.IO;
using Tests;
using Xunit;

public class creoRegisterTests
{
    // Mono keeps HKLM under MONO_REGISTRY_PATH: one lower-case folder a key, its values in values.xml.
    static void SetValue(string reg, string key, string name, string value)
    {
        string dir = Path.Combine(reg, "LocalMachine", key.ToLowerInvariant().Replace('\\', '/'));
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "values.xml"), $"<values>\n<value name=\"{name}\" type=\"string\">{value}</value>\n</values>\n");
    }

    static string Register(string reg)
    {
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", reg);
        var r = Run.Exe("creoRegister.exe", "");
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", null);
        Assert.Equal(0, r.Code);
        return r.Output;
    }

    [Fact]
    public void FindsCreoFoldersInSubkeysAndGoesOnToTheEnvironment()
    {
        string reg = Run.TempDir(), creo = Run.TempDir();
        string common = Path.Combine(creo, "common"), inst = Path.Combine(creo, "inst");
        Directory.CreateDirectory(Path.Combine(common, "x86e_win64", "obj"));
        Directory.CreateDirectory(Path.Combine(inst, "bin"));
        foreach (string f in new[] { "x86e_win64/obj/pro_comm_msg.exe" }) File.WriteAllText(Path.Combine(common, f), "");
        foreach (string f in new[] { "parametric.exe", "vb_api_register.bat" }) File.WriteAllText(Path.Combine(inst, "bin", f), "");
        SetValue(reg, @"SOFTWARE\PTC\PTC Creo Parametric\7.0", "CommonFilesLocation", common);
        SetValue(reg, @"SOFTWARE\PTC\PTC Creo Parametric\7.0\Parametric", "InstallDir", inst);

        string output = Register(reg);
        Assert.Contains(common + "\n", output);
        Assert.Contains(inst + @"\bin\vb_api_register.bat", output);
        Assert.Contains(common + @"\x86e_win64\obj\pro_comm_msg.exe", output);
        // Mono keeps no machine-wide environment, so the run ends at this step here.
        Assert.Contains("PRO_COMM_MSG_EXE", output);
    }

    [Fact]
    public void WithoutCreoOrItsVbApiItStopsWithAMessage()
    {
        Assert.Contains("Не найдена установленная копия Creo Parametric.", Register(Run.TempDir()));

        string reg = Run.TempDir(), creo = Run.TempDir();
        Directory.CreateDirectory(Path.Combine(creo, "bin"));
        File.WriteAllText(Path.Combine(creo, "bin", "parametric.exe"), "");
        SetValue(reg, @"SOFTWARE\PTC\Creo Parametric", "CommonFilesLocation", creo);
        SetValue(reg, @"SOFTWARE\PTC\Creo Parametric\Main", "InstallDir", creo);
        Assert.Contains("Visual Basic API", Register(reg));
    }
}
