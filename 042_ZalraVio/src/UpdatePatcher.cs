/*
 * Moves a fixed set of language and help files from the application directory into its language
 * subdirectory, after first backing up that subdirectory's current files. OnInitialize returns
 * false and touches nothing when none of the files is present, and returns true after the move.
 */
using System;
using System.IO;
using nmRegMUIConst;
using nmMUI;


namespace ZalraVio
{
	/// <summary>
	/// Summary description for UpdatePatcher.
	/// </summary>
	public class UpdatePatcher
	{
		public UpdatePatcher()
		{
			
		}
		/// <summary>
		/// Returns false when the source is missing; the attributes of both files are cleared so a
		/// read-only destination can be overwritten and a read-only source deleted.
		/// </summary>
		private static bool MoveFile(string sSrcPath, string sDstPath, bool bDelete)
		{
			if(!System.IO.File.Exists(sSrcPath))
				return false;
			if(System.IO.File.Exists(sDstPath))
				System.IO.File.SetAttributes(sDstPath, FileAttributes.Normal);
			System.IO.File.SetAttributes(sSrcPath, FileAttributes.Normal);
			System.IO.File.Copy(sSrcPath, sDstPath, true);
			if(bDelete)
				System.IO.File.Delete(sSrcPath);
			return true;
		}
		/// <summary>
		/// Copies only top-level files and leaves the sources in place; Directory.GetFiles throws
		/// if the source directory is missing.
		/// </summary>
		private static void CopyFiles(string sSrcPath, string sDestPath)
		{
			string [] strs  = Directory.GetFiles(sSrcPath);

			if(!Directory.Exists(sDestPath))
				Directory.CreateDirectory(sDestPath);

			foreach(string s in strs)
			{
                string sdstname = sDestPath + "\\" + Path.GetFileName(s);
				MoveFile(s, sdstname, false);
			}
		}

		public static bool OnInitialize()
		{

			string sAppDir = System.AppDomain.CurrentDomain.BaseDirectory;
			string sNatoDir = sAppDir + nmMUIConst.cs_MUIDirName;
			string sBackUpDir = sAppDir + nmMUIConst.sBackUpPath;

			string[] saFilesToPatch = 
				{
					 @"\nmMUIEnglish.dll",
					 @"\nmMUIRussian.dll",
					 @"\IosoEnglish.chm",
					 @"\IosoRussian.chm",
					 @"\StartScreenAcademicEnglish.jpg",
					 @"\StartScreenAcademicRussian.jpg"
				};


			bool bFilesNotExists = true;
			foreach(string sFileName in saFilesToPatch)
			{
				if(File.Exists(sAppDir + sFileName))
				{
					bFilesNotExists = false;
					break;
				}
			}

			if(bFilesNotExists)
				return false;

			if(!Directory.Exists(sBackUpDir))
				Directory.CreateDirectory(sBackUpDir);

			sBackUpDir += nmMUIConst.cs_MUIDirName;
			
			//Перекопировать dll из dll dir в backup_dir
			
			CopyFiles(sNatoDir, sBackUpDir);

			// Files absent from the application directory are skipped, because MoveFile returns
			// false for them.
			foreach(string sFileName in saFilesToPatch)
			{
				MoveFile(sAppDir + sFileName, sNatoDir +sFileName, true);
			}

			nmRegMUIConst.nmMUIConst.MUIDLLNames DLLName = (nmRegMUIConst.nmMUIConst.MUIDLLNames)nmMuiSettings.Language;

			return true;
		}
	}	
}
