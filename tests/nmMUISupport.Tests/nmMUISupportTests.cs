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
    /// Runs in its own AppDomain based on bin/, as a program does: it finds the language module the way the
    /// Main of 006 alleDex and 019 iosoProjStarter do (StartupPath + cs_MUIDirName + \LANG\ + cs_MUIUseLibName
    /// + ".dll", LANG upper-cased from /LNG:) and loads it through the same AssemblyResolve hook.
    /// </summary>
    public class LanguageProgram : MarshalByRefObject
    {
        string _sLangName;

        string GetCurrentMUIModulePath()
        {
            return AppDomain.CurrentDomain.BaseDirectory + nmMUIConst.cs_MUIDirName + "\\" + _sLangName + "\\" + nmMUIConst.cs_MUIUseLibName + ".dll";
        }

        /// <summary>Returns the error text when the module is missing, else the language and a text read from the module.</summary>
        public string Start(string lngArg)
        {
            _sLangName = lngArg.ToUpper().Substring(lngArg.LastIndexOf(':') + 1);
            if (!File.Exists(GetCurrentMUIModulePath()))
                return nmRegMUISupport.cs_LangLoaderErrorCaption + ": " + nmRegMUISupport.cs_LangLoaderErrorMsg;
            AppDomain.CurrentDomain.AssemblyResolve += (s, a) =>
                a.Name.IndexOf(nmMUIConst.cs_MUIUseLibName) != -1 && File.Exists(GetCurrentMUIModulePath()) ? Assembly.LoadFrom(GetCurrentMUIModulePath()) : null;
            return Read();
        }

        string Read()
        {
            return nmMUI.nmMuiSettings.Language + "|" + nmMUI.nmMUISupport.Approximator.dlgStat.Text + "|" + typeof(nmMUI.nmMuiSettings).Assembly.Location;
        }

        /// <summary>Names of the texts of the loaded module that string.Format or a file dialog would refuse.</summary>
        public string[] BadTexts()
        {
            var dlg = new OpenFileDialog();
            var fields = typeof(nmMUI.nmMUISupport).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static))
                .Where(f => f.FieldType == typeof(string));
            return fields.Where(f =>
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
            }).Select(f => f.DeclaringType.Name + "." + f.Name).ToArray();
        }
    }

    public class nmMUISupportTests
    {
        static LanguageProgram NewProgram()
        {
            var domain = AppDomain.CreateDomain("program", null, new AppDomainSetup { ApplicationBase = global::Tests.Run.BinDir });
            return (LanguageProgram)domain.CreateInstanceAndUnwrap(typeof(LanguageProgram).Assembly.FullName, typeof(LanguageProgram).FullName);
        }

        [Theory]
        [InlineData("/LNG:English", "English", "Statistics")]
        [InlineData("/LNG:Russian", "Russian", "Статистика")]
        public void LanguageModuleIsFoundAndLoadedFromItsFolder(string arg, string language, string statCaption)
        {
            string[] res = NewProgram().Start(arg).Split('|');
            Assert.Equal(language, res[0]);
            Assert.StartsWith(statCaption, res[1]);
            Assert.Equal(Path.Combine(global::Tests.Run.BinDir, "MUI", language.ToUpper(), "nmMUISupport.dll"), res[2].Replace('\\', '/'));
        }

        [Fact]
        public void MissingLanguageStopsWithItsMessage()
        {
            Assert.Equal("MUI module load error: MUI module not found or MUI module bad format. Re-install application please.",
                NewProgram().Start("/LNG:German"));
        }

        [Theory]
        [InlineData("/LNG:English")]
        [InlineData("/LNG:Russian")]
        public void TextsFitFormatAndFileDialogs(string arg)
        {
            var program = NewProgram();
            program.Start(arg);
            Assert.Empty(program.BadTexts());
        }
    }
}
