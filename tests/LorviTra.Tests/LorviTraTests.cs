using System;
using System.IO;
using System.Text;
using Tests;
using Xunit;

public class LorviTraTests
{
    // Mono keeps HKLM under MONO_REGISTRY_PATH: one lower-case folder a key, its values in values.xml.
    static void SetValue(string reg, string key, string name, string value)
    {
        string dir = Path.Combine(reg, "LocalMachine", key.ToLowerInvariant().Replace('\\', '/'));
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "values.xml"), $"<values>\n<value name=\"{name}\" type=\"string\">{value}</value>\n</values>\n");
    }

    // Runs the installer from its folder, which holds the plug-in files, with another working directory.
    static (int Code, string Output) Install(string reg)
    {
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", reg);
        string src = Run.TempDir();
        foreach (string f in new[] { "LorviTra.exe", "LorviTra.exe.config" })
            File.Copy(Path.Combine(Run.BinDir, f), Path.Combine(src, f));
        File.WriteAllText(Path.Combine(src, "LORNETROPlugin.dll"), "plugin");
        File.WriteAllText(Path.Combine(src, "Newtonsoft.Json.dll"), "json");
        var r = Run.Exe(Path.Combine(src, "LorviTra.exe"), "", Run.TempDir());
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", null);
        return r;
    }

    [Fact]
    public void CopiesPluginAndRegistersItOnce()
    {
        string reg = Run.TempDir(), tflex = Run.TempDir(), ini = Path.Combine(tflex, "Applications.ini");
        File.WriteAllText(ini, "[Other]\r\nDll=x.dll", Encoding.Unicode);
        SetValue(reg, @"SOFTWARE\Top Systems\T-FLEX CAD 3D 18\Rus", "SetupHelpPath", tflex);

        Assert.Equal(0, Install(reg).Code);
        Assert.Equal("plugin", File.ReadAllText(Path.Combine(tflex, "LORNETROPlugin.dll")));
        Assert.Equal("json", File.ReadAllText(Path.Combine(tflex, "Newtonsoft.Json.dll")));
        string text = File.ReadAllText(ini, Encoding.Unicode);
        Assert.StartsWith("[Other]", text);
        Assert.Contains("[9DD61F15-5DD6-46D9-B6B5-D3CFDE84883A]" + Environment.NewLine + "Type = 1" + Environment.NewLine + "Dll=LORNETROPlugin.dll", text);

        Assert.Contains("registered earlier", Install(reg).Output);
        Assert.Equal(text, File.ReadAllText(ini, Encoding.Unicode));
    }

    [Fact]
    public void WithoutTflexInTheRegistryItFails()
    {
        var r = Install(Run.TempDir());
        Assert.NotEqual(0, r.Code);
        Assert.Contains("T-FLEX CAD not installed", r.Output);
    }

    [Fact]
    public void WithoutApplicationsIniItFailsAndReportsNoSuccess()
    {
        string reg = Run.TempDir(), tflex = Run.TempDir();
        SetValue(reg, @"SOFTWARE\Top Systems\T-FLEX CAD 3D 18\Rus", "SetupHelpPath", tflex);

        var r = Install(reg);
        Assert.NotEqual(0, r.Code);
        Assert.DoesNotContain("successfully installed", r.Output);
    }
}
