/*
 * Finds the T-FLEX CAD 18 installation folder in the local-machine registry and exposes it through
 * a static property. Initialize must run before TFlexCad_path is read. It does the lookup only
 * once, using the _folders list as a marker that it already ran, and throws FileNotFoundException
 * when no folder is found. Terminate clears that marker, so a later Initialize repeats the lookup.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace LorviTra {
  internal class APILoader {
    private static List<string> _folders;
    private static string _TFlexCad_path = "";

    public static void Initialize() {
      if (_folders != null) {
        return;
      }
      _folders = new List<string>();
      _TFlexCad_path = GetPath("T-FLEX CAD 3D 18\\Rus");
      if (string.IsNullOrEmpty(_TFlexCad_path)) {
        throw new FileNotFoundException("T-FLEX CAD not installed");
      }
    }

    public static void Terminate() {
      if (_folders == null) {
        return;
      }
      _folders = null;
    }

    public static string TFlexCad_path {
      get {
        return _TFlexCad_path;
      }
    }

    /// <summary>
    /// Returns the folder with a trailing backslash. ProgramFolder is preferred and SetupHelpPath
    /// is the fallback. An empty product, a missing key, or both values empty give an empty string.
    /// For example, a ProgramFolder value of C:\X becomes C:\X\.
    /// </summary>
    private static string GetPath(string product) {
      string result;
      if (string.IsNullOrEmpty(product)) {
        result = "";
      } else {
        string name = string.Format("SOFTWARE\\Top Systems\\{0}\\", product);
        // The key is opened read-only with ExecuteKey rights, which is enough to read its values.
        var registryKey = Registry.LocalMachine.OpenSubKey(name, RegistryKeyPermissionCheck.ReadSubTree, System.Security.AccessControl.RegistryRights.ExecuteKey);
        if (registryKey == null) {
          result = "";
        } else {
          string text = (string)registryKey.GetValue("ProgramFolder", string.Empty);
          if (string.IsNullOrEmpty(text)) {
            text = (string)registryKey.GetValue("SetupHelpPath", string.Empty);
          }
          registryKey.Close();
          if (text.Length > 0 && text[text.Length - 1] != '\\') {
            text += "\\";
          }
          result = text;
        }
      }
      return result;
    }
  }
}
