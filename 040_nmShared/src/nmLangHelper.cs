/*
 * Resolves the current UI language and the layout of language resource folders under the
 * application directory. The language name is read from a key under the current user's registry
 * hive, falling back to a default. That name is stored separately through LangName. Every path
 * method builds on LangName, so it must be set before any path is asked for. LoadMUIHTMLByName
 * reads a page as UTF-8.
 */
using Microsoft.Win32;
using nmRegMUIConst;
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace nmShared
{
  public static class nmLangHelper
  {
    private static string _sLangName = "";

    public static string GetCurrentLangFromRegistry()
    {
      string defLangRegKeyVal = nmMUIConst.cs_DefLangRegKeyVal;
      RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(nmMUIConst.csRegKeyAppName);
      // A missing key keeps the default. If the key exists but the value does not, GetValue
      // returns the same default.
      if (registryKey != null)
        defLangRegKeyVal = (string) registryKey.GetValue(nmMUIConst.cs_sCurrentLanguage, (object) defLangRegKeyVal);
      return defLangRegKeyVal;
    }

    public static string GetCurrentMUIPath()
    {
      return Application.StartupPath + nmMUIConst.cs_MUIDirName + "\\" + nmLangHelper.LangName + "\\";
    }

    public static string GetCurrentMUIModulePath()
    {
      return nmLangHelper.GetCurrentMUIPath() + nmMUIConst.cs_MUIUseLibName + ".dll";
    }

    public static string GetCurrentMUIHTMLPath()
    {
      return nmLangHelper.GetCurrentMUIPath();
    }

    public static string GetMUIHTMLByName(string sHTMLName)
    {
      // The result has the form startup folder + MUI folder name + \lang\ + page name +
      // \index.html.
      return nmLangHelper.GetCurrentMUIHTMLPath() + sHTMLName + "\\index.html";
    }

    public static string LoadMUIHTMLByName(string sHTMLName)
    {
      try
      {
        Encoding utf8 = Encoding.UTF8;
        return File.ReadAllText(nmLangHelper.GetMUIHTMLByName(sHTMLName), utf8);
      }
      catch (Exception ex)
      {
        // Errors come back as text instead of being thrown, so callers get a string starting with
        // "Error: " in place of the page.
        return "Error: " + ex.Message;
      }
    }

    public static string LangName
    {
      get
      {
        return nmLangHelper._sLangName;
      }
      set
      {
        nmLangHelper._sLangName = value;
      }
    }
  }
}
