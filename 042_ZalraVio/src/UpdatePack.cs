/*
 * Builds update packs on disk and reads them back through an IFilesLocation. GenerateUpdatePack
 * writes a directory holding the manifest and each used file, storing compressed files as
 * single-entry zip archives. The reader loads that manifest with GetUpdateFilesList, then pulls
 * each file with LoadFileToProgramTmpDirectory, unzipping the first entry where needed. LocalFile
 * serves files from a folder, and FtpFile downloads each one to a temporary file before opening
 * it.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.IO.Compression;

namespace ZalraVio
{
	/// <summary>
	/// Summary description for UpdatePack.
	/// </summary>
	public class UpdatePack
	{

		public UpdatePack()
		{
			
		}
		static public ProgramManifest GetUpdateFilesList(string sPackDeskName, IFilesLocation fromLocation)
		{
			// The location's stream is closed here once the manifest has been deserialized.
			Stream strmFile = fromLocation.GetFile(sPackDeskName);
			ProgramManifest pm = new ProgramManifest();
			pm.LoadFromStream(strmFile);
			strmFile.Close();
			
			return pm;
		}
		static public void LoadFileToProgramTmpDirectory(ProgramFile pf, string sTmpPath, IFilesLocation fromLocation)
		{
			// The file of the pack is written under its name; a compressed one is unpacked on the way.
			string sFileName = sTmpPath + "\\" + pf._sFileName;
			Stream strmFile = fromLocation.GetFile(pf._sFileName);
			try
			{
				// Clearing the attributes lets File.Create overwrite an existing read-only file.
				if(File.Exists(sFileName))
					File.SetAttributes(sFileName, FileAttributes.Normal);
				using(Stream strmDst = File.Create(sFileName))
				{
					// Only the first archive entry is read, which matches the single entry
					// CopyToZipFile writes.
					if(pf._bCompressed)
						using(ZipArchive zip = new ZipArchive(strmFile, ZipArchiveMode.Read))
						using(Stream strmEntry = zip.Entries[0].Open())
							strmEntry.CopyTo(strmDst);
					else
						strmFile.CopyTo(strmDst);
				}
			}
			finally
			{	strmFile.Close();
			}
		}

		private static void CopyFiles(string sSrcPath, string sDestPath)
		{
			string [] strs  = Directory.GetFiles(sSrcPath);

			if(!Directory.Exists(sDestPath))
				Directory.CreateDirectory(sDestPath);

			foreach(string s in strs)
			{
                string sdstname = sDestPath + "\\" + Path.GetFileName(s);
				if(File.Exists(sdstname))
					File.SetAttributes(sdstname, FileAttributes.Normal);
                File.Copy(s, sdstname, true);
				File.SetAttributes(sdstname, FileAttributes.Normal);
			}
		}

		static public void GenerateUpdatePack(ProgramManifest pm, string sPlaceToCreateUpdatePack)
		{
			//set up data
			string sPackPath = sPlaceToCreateUpdatePack +"\\" + pm._sUpdateShortData;
				   
			//create directory
			Directory.CreateDirectory(sPackPath);
			//save pack_manifest
			pm.SaveToFile(sPackPath + "\\packDesc.data");
			//copy pack content 
			for(int i = 0; i < pm._alProgramFiles.Count; i++)
			{
				ProgramFile pf = (ProgramFile)pm._alProgramFiles[i];
				// Only entries marked _bUsed are copied into the pack.
				if(pf._bUsed == false)
					continue;
				string sFileName = pf._bCompressed ? sPackPath + "\\" + pf._sFileName 
					:sPackPath + "\\" + ((ProgramFile)pm._alProgramFiles[i])._sFileName;
				
				if(File.Exists(sFileName))
					File.SetAttributes(sFileName, FileAttributes.Normal);
				if(pf._bCompressed)
					CopyToZipFile(pf._sPathName, sFileName);
				else
					File.Copy(((ProgramFile)pm._alProgramFiles[i])._sPathName, sFileName, true);
				// Clearing the attributes after the copy keeps a read-only attribute on the source
				// from carrying into the pack.
				File.SetAttributes(sFileName, FileAttributes.Normal);
			}
		}

		public static void CopyToZipFile(string sSourceFileName, string sDestFileName)
		{
			// One entry, named as the source file.
			using(ZipArchive zip = new ZipArchive(File.Create(sDestFileName), ZipArchiveMode.Create))
			using(Stream strmEntry = zip.CreateEntry(Path.GetFileName(sSourceFileName)).Open())
			using(Stream strmSrc = File.OpenRead(sSourceFileName))
				strmSrc.CopyTo(strmEntry);
		}
	}

	public class LocalFile:IFilesLocation
	{
		private string _sLocationPath = "";

		public LocalFile()
		{
			
		}
		public LocalFile(string sLocationPath)
		{
			InitLocation(sLocationPath);
		}

		public void InitLocation(string sLocationPath)
		{
			_sLocationPath = sLocationPath;
		}
		public Stream GetFile(string sFileName)
		{
			// The name is joined with a backslash; before InitLocation the path is just "\"
			// followed by the name.
			return File.OpenRead(_sLocationPath + "\\" + sFileName);
		}

	}

	public class FtpFile:IFilesLocation
	{
		private string _sLocationName = "";
		private string _sLocationDir = "";
		private string _sLocationUserName = "";
		private string _sLocationPassword = "";

		FTPClient.FTPConnection ftpConnection = new FTPClient.FTPConnection(); 

		public FtpFile()
		{}
		public FtpFile(string sLocationName, string sLocationDir, string sLocationUserName, string sLocationPassword)
		{
			InitLocation(sLocationName, sLocationDir, sLocationUserName, sLocationPassword);
		}
		/// <summary>
		/// Stores the settings and opens the connection at once, so GetFile works only after this
		/// has run.
		/// </summary>
		public void InitLocation(string sLocationName, string sLocationDir, string sLocationUserName, string sLocationPassword)
		{
			_sLocationName = sLocationName;
			_sLocationDir = sLocationDir;
			_sLocationUserName = sLocationUserName;
			_sLocationPassword = sLocationPassword;
			ftpConnection.Open(_sLocationName, _sLocationUserName, _sLocationPassword, FTPClient.FTPMode.Active);
		}
		public Stream GetFile(string sFileName)
		{
			ftpConnection.SetCurrentDirectory(_sLocationDir);
			// Each download goes to a new temporary file named by a GUID, and the returned stream
			// reads that file.
			string sTempFileName = System.IO.Path.GetTempPath() + "\\" + System.Guid.NewGuid().ToString("N");
			ftpConnection.GetFile(sFileName, sTempFileName, FTPClient.FTPFileTransferType.Binary);
			
			return File.OpenRead(sTempFileName);
		}
		public void Close()
		{
			ftpConnection.Close();
		}
	}
}
