/*
 * Finds a folder from the 32-bit registry view of HKEY_LOCAL_MACHINE: GetAdditionalFilePath reads
 * the SampleDir value under csRegKeyAppName, returning "" when the key or value is absent, and
 * GetLocalNXIntModuleFolder appends a fixed subpath to it.
 */
using System;
using Kompas6API5;
using Microsoft.Win32;

namespace WelraLio
{
	public class nmGetAdditionalFilePath
	{

		public static string csRegKeyRootName = @"Software\SIGMA Technology";
		//Назва ключу у реєстрі для визначення розміщення додаткових файлів інтеграційного модулю

		public static string csRegKeyAppName = csRegKeyRootName + @"\IOSO";

		//Повертає шлях додаткових файлів інтеграційного модулю
		public static string GetAdditionalFilePath()
		{

			// Registry32 reads the 32-bit view on 64-bit Windows whatever the process bitness.
			var view = RegistryView.Registry32;

			var sampleDirReg = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, view);
			var similarSub = sampleDirReg.OpenSubKey(csRegKeyAppName, false);

			if (similarSub == null)
			{
				return "";
			}
			object oSampleDir = similarSub.GetValue("SampleDir");
			if (oSampleDir == null)
			{
				return "";
			}
			return (string)oSampleDir;
		}

		public static string GetLocalNXIntModuleFolder()
		{
			string sPath = GetAdditionalFilePath();
			if (String.IsNullOrEmpty(sPath))
				return null;
			// Returns null rather than "" when no base path was found.
			return sPath + @"\Integration\Windows\NX";
		}
	};
}
