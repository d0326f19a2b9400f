/*
 * Console installer for a T-FLEX CAD plugin. It locates the CAD folder through APILoader, copies
 * the plugin DLL and its Json library into that folder, then appends the plugin's section to
 * Applications.ini unless the section is already present. A failed registry lookup throws out of
 * Main uncaught, and a missing folder returns early. File errors while updating the INI set exit
 * code 1. Terminate runs on every return from the INI step onward.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace LorviTra {
  class Program {
    static void Main(string[] args) {
      Console.WriteLine("Installing the LORNETRO plugin for T-Flex CAD");
        
      Console.WriteLine("Current workdir: " + Environment.CurrentDirectory);
      Console.WriteLine("EXE path: " + Assembly.GetExecutingAssembly().Location);

      APILoader.Initialize();

      // The registered folder can be absent on disk; this path returns without setting an exit
      // code.
      if (!Directory.Exists(APILoader.TFlexCad_path)) {
        Console.WriteLine("T-Flex CAD 18 not found.");
        return;
      }

      Console.WriteLine("Copying the new version of LORNETROPlugin.dll.");

      // Sources are resolved against the EXE folder, not the current working directory, and
      // existing files are overwritten. A missing source throws here, uncaught, before
      // registration.
      var exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      File.Copy(Path.Combine(exeDir, "LORNETROPlugin.dll"), Path.Combine(APILoader.TFlexCad_path, "LORNETROPlugin.dll"), true);
      File.Copy(Path.Combine(exeDir, "Newtonsoft.Json.dll"), Path.Combine(APILoader.TFlexCad_path, "Newtonsoft.Json.dll"), true);

      const string INI_SECTION = "[9DD61F15-5DD6-46D9-B6B5-D3CFDE84883A]";

      try {
        var iniPath = Path.Combine(APILoader.TFlexCad_path, "Applications.ini");
        // The file is read and rewritten as UTF-16 (Encoding.Unicode), so the appended text uses
        // the same encoding as the rest of the file.
        var iniContent = File.ReadAllText(iniPath, Encoding.Unicode);

        // The bracketed header is searched for anywhere in the text, so running the installer a
        // second time appends nothing.
        if (!iniContent.Contains(INI_SECTION)) {
          Console.WriteLine("Registering the LORNETRO T-Flex CAD plugin.");

          // Each line is prefixed with a newline, so the block starts on a fresh line even when
          // the file has no trailing newline.
          iniContent += Environment.NewLine + INI_SECTION;
          iniContent += Environment.NewLine + "Type = 1";
          iniContent += Environment.NewLine + "Dll=LORNETROPlugin.dll";
          iniContent += Environment.NewLine + "Name=Поддержка интеграции с платформой LORNETRO";
          iniContent += Environment.NewLine + "AutoStart=1";

          File.WriteAllText(iniPath, iniContent, Encoding.Unicode);
        } else {
          Console.WriteLine("The LORNETRO plugin for T-Flex CAD had been registered earlier.");
        }
      }
      catch (FileNotFoundException) {
        Console.WriteLine("Applications.ini file not found");
        Environment.ExitCode = 1;
        APILoader.Terminate();
        return;
      }
      catch (IOException ex) {
        Console.WriteLine("IO Error: " + ex.Message);
        Environment.ExitCode = 1;
        APILoader.Terminate();
        return;
      }

      Console.WriteLine("The LORNETRO plugin for T-Flex CAD has been successfully installed");
      APILoader.Terminate();
    }
  }
}
