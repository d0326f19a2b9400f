using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using nmRegMUIConst;
using Xunit;

namespace nmMUISupportTests
{
    /// <summary>
    /// Does what the Main of 006 alleDex and 019 iosoProjStarter do: the module path is StartupPath +
    /// cs_MUIDirName + \LANG\ + cs_MUIUseLibName + ".dll" with LANG upper-cased from /LNG:, a missing module
    /// stops with the loader message, else an AssemblyResolve hook loads it. Prints what the module holds.
    /// </summary>
    public static class LanguageProgram
    {
        static string _sLangName;

        static string GetCurrentMUIPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory + nmMUIConst.cs_MUIDirName + "\\" + _sLangName + "\\";
        }

        static string GetCurrentMUIModulePath()
        {
            return GetCurrentMUIPath() + nmMUIConst.cs_MUIUseLibName + ".dll";
        }

        static void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            if (-1 != args.LoadedAssembly.FullName.IndexOf(nmMUIConst.cs_MUIUseLibName))
                nmMUI.nmMuiSettings.sPathToCurrentLang = GetCurrentMUIPath();
        }

        public static int Main(string[] args)
        {
            _sLangName = args[0].ToUpper().Substring(args[0].LastIndexOf(':') + 1);
            if (!File.Exists(GetCurrentMUIModulePath()))
            {
                Console.Error.WriteLine(nmRegMUISupport.cs_LangLoaderErrorCaption);
                Console.Error.WriteLine(nmRegMUISupport.cs_LangLoaderErrorMsg);
                return 1;
            }
            AppDomain.CurrentDomain.AssemblyResolve += (s, a) =>
                a.Name.IndexOf(nmMUIConst.cs_MUIUseLibName) != -1 ? Assembly.LoadFrom(GetCurrentMUIModulePath()) : null;
            AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(CurrentDomain_AssemblyLoad);
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Console.WriteLine(Read());
            Console.WriteLine(string.Join(" ", BadTexts()));
            return 0;
        }

        static string Read()
        {
            return nmMUI.nmMuiSettings.Language + "|" + nmMUI.nmMUISupport.Approximator.dlgStat.Text + "|" + typeof(nmMUI.nmMuiSettings).Assembly.Location
                + "|" + nmMUI.nmMuiSettings.GetPathToCurrentLang();
        }

        /// <summary>Names of the module's texts that string.Format or a file dialog would refuse.</summary>
        static string[] BadTexts()
        {
            var dlg = new OpenFileDialog();
            return typeof(nmMUI.nmMUISupport).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static))
                .Where(f => f.FieldType == typeof(string)).Where(f =>
                {
                    string s = (string)f.GetValue(null);
                    try
                    {
                        string.Format(s, new object[10]);
                        if (f.Name.EndsWith("Filter") || f.Name.EndsWith("ExportFormat") || f.Name.StartsWith("nmMainCtlExtensFormat"))
                            dlg.Filter = s;
                        return false;
                    }
                    catch (Exception) { return true; }
                }).Select(f => "BAD:" + f.DeclaringType.Name + "." + f.Name).ToArray();
        }
    }

    public class nmMUISupportTests
    {
        [Theory]
        [InlineData("/LNG:English", "English", "Statistics")]
        [InlineData("/LNG:Russian", "Russian", "Статистика")]
        public void LanguageModuleIsLoadedFromItsFolderAndItsTextsFit(string arg, string language, string statCaption)
        {
            var r = Tests.Run.Exe("nmMUISupport.Tests.dll", arg);
            Assert.Equal(0, r.Code);
            string[] res = r.Output.Split('\n')[0].Split('|');
            Assert.Equal(language, res[0]);
            Assert.StartsWith(statCaption, res[1]);
            Assert.Equal(Path.Combine(Tests.Run.BinDir, "MUI", language.ToUpper(), "nmMUISupport.dll"), res[2].Replace('\\', '/').Replace("//", "/"));
            Assert.Equal(Path.Combine(Tests.Run.BinDir, "MUI", language.ToUpper(), "Ioso.chm"), res[3].Trim().Replace('\\', '/').Replace("//", "/"));
            Assert.DoesNotContain("BAD:", r.Output);
        }

        [Fact]
        public void MissingLanguageStopsWithItsMessage()
        {
            var r = Tests.Run.Exe("nmMUISupport.Tests.dll", "/LNG:German");
            Assert.Equal(1, r.Code);
            Assert.Equal("MUI module load error\nMUI module not found or MUI module bad format. Re-install application please.\n", r.Output);
        }
    }
}
