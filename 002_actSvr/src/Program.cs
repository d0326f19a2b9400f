/*
 * Runs license activation from the command line. No arguments calls the native unregister routine,
 * and /install_shield calls the register routine. Otherwise the first argument is split on '|':
 * field 2 names a license file copied into the startup folder's Access directory, and field 3
 * chooses server mode. In server mode, the code decoded from field 1 is stored as the ActCode
 * registry value unless the same bytes are already there.
 */
using Microsoft.Win32;
using nmRegMUIConst;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using norteNo;

namespace actSvr
{
	class Program
	{

		[DllImport("COMNtwrkHlprLib.dll")]
		public static extern bool RegisterIOSODefender();

		[DllImport("COMNtwrkHlprLib.dll")]
		public static extern bool UnregisterIOSODefender();

		static void Main(string[] args)
		{
			try
			{
				if (null == args || 1 > args.Length)
				{
					UnregisterIOSODefender();
					return;
				}
				// Lower-casing first makes the switch match in any letter case.
				if (string.Equals(args[0].ToLower(), "/install_shield"))
				{
					RegisterIOSODefender();
					return;
				}

				string[] arrSCode = args[0].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
				if (null == arrSCode || 0 >= arrSCode.Length)
					throw new Exception("if (null == arrSCode || arrSCode.Length <= 0)");

				string sLicFl = arrSCode[2].Trim(new char[] { ' ', '"' });
				// The case-insensitive path check avoids copying the file onto itself.
				if (string.Compare(sLicFl, Application.StartupPath + "\\Access\\IOSO_ACT.LIC", true) != 0)
				{
					File.Copy(sLicFl, Application.StartupPath + "\\Access\\IOSO_ACT.LIC", true);
				}

				// Only an "L" field, in either case, leads to the registry update below.
				bool bServer = arrSCode[3].ToUpper() == "L";
				int iLicType = Convert.ToInt32(arrSCode[0]);
				byte[] barrCrc32 = nmActivationHelper.ActCodeFromStr(arrSCode[1]);

				string sClientRegKey = bServer ? nmMUIConst.csRegKeyServerAppName : nmMUIConst.csRegKeyAppName;

				if (bServer)
				{
					RegistryKey regKeyApp = Registry.LocalMachine.OpenSubKey(sClientRegKey, true);
					if (null == regKeyApp)
					{
						regKeyApp = Registry.LocalMachine.CreateSubKey(sClientRegKey);
					}

					object objActCode = regKeyApp.GetValue("ActCode");
					if (null != objActCode)
					{
						byte[] barrActCode = (byte[])objActCode;
						// Arrays of equal length are compared byte by byte, and the first mismatch
						// rewrites the value.
						if (barrActCode.Length == barrCrc32.Length)
						{
							for (int i = 0; i < barrActCode.Length; i++)
							{
								if (barrActCode[i] != barrCrc32[i])
								{
									SetCurCode(regKeyApp, barrCrc32, iLicType);
									return;
								}
							}
						}
						else
						{
							SetCurCode(regKeyApp, barrCrc32, iLicType);
						}
					}
					else
					{
						SetCurCode(regKeyApp, barrCrc32, iLicType);
					}
				}
			}
			catch (Exception oExcpt)
			{
				Console.WriteLine(oExcpt.Message);
				Console.Write(oExcpt.StackTrace);
				// Waiting for a key keeps the error visible before the console closes.
				Console.ReadKey();
			}
		}

		private static void SetCurCode(RegistryKey regKey, byte[] barrCrc32, int ilicType)
		{
			regKey.SetValue("ActCode", barrCrc32);
		}

	}
}
