/*
 * Describes an installed program or an update as a SOAP-serialized manifest holding product and
 * company names, a version, update texts and an ArrayList of ProgramFile entries. Manifests are
 * saved and loaded whole; loading deserializes a fresh instance and copies its fields into the
 * current one. MathWith and MathUnion compare a current manifest with a newer one of the same
 * product and company, match files by exact name and pick those with a higher version. Static
 * helpers read the application's own manifest from the startup directory to report its description
 * and version.
 */
using System;
using System.Runtime.Serialization.Formatters.Soap;
using System.Collections;
using System.Windows.Forms;
using System.IO;


namespace ZalraVio
{
	/// <summary>
	/// Описание файла программы, входящего в манифест.
	/// </summary>
	[Serializable]
	public class ProgramFile : System.Object
	{
		public string _sVersion;
		/// <summary>
		/// _sFileName is the key FindInArray matches on and the file's name inside an update pack,
		/// while _sPathName is the source path read when the pack is built.
		/// </summary>
		public string _sFileName;
		public string _sPathName;
		public bool _bUsed;
		public bool _bCompressed;
		public ProgramFile()
		{
			
		}
		/// <summary>
		/// Returns false and leaves _sVersion unchanged when reading the version throws; a file
		/// without a version resource still succeeds, with a null version.
		/// </summary>
		public bool TryGetVersionFromFile(string sFileFullPath)
		{
			try
			{	_sVersion = LornetroVersionHelper.TryGetVersionFromFile(sFileFullPath);
			}
			catch
			{	return false;
			}
			return true;
		}
		public override string ToString()
		{	return _sFileName;
		}
	}
	/// <summary>
	/// Класс описывающий хранимые файлы из программы для возможного обновления.
	/// </summary>
	[Serializable]
	public class ProgramManifest : System.Object
	{
		public System.Collections.ArrayList	_alProgramFiles;
		public string _sVersion;
		public string _sProductName;
		public string _sCompanyName;
		public string _sUpdateShortData;
		public string _sUpdateDescription;
		
		public ProgramManifest()
		{
			
		}
		public void	SaveToFile(string sFileName)
		{
			System.IO.Stream strm = File.Create(sFileName);
			
			SoapFormatter sf = new SoapFormatter();
			sf.Serialize(strm, this);
			strm.Close();
		}
		
		public void LoadFromFile(string sFileName)
		{
			System.IO.Stream strm = File.OpenRead(sFileName);
			LoadFromStream(strm);
			strm.Close();
		}
		/// <summary>
		/// The file list is taken by reference from the deserialized instance rather than rebuilt
		/// entry by entry.
		/// </summary>
		public void LoadFromStream(System.IO.Stream strmToLoad)
		{
			SoapFormatter sf = new SoapFormatter();
			ProgramManifest pm1 = (ProgramManifest)sf.Deserialize(strmToLoad);
			CopyFrom(pm1);
		}
		private void CopyFrom(ProgramManifest pm)
		{
			_sVersion = pm._sVersion;
			_sProductName = pm._sProductName;
			_sCompanyName = pm._sCompanyName;
			_sUpdateShortData = pm._sUpdateShortData;
			_sUpdateDescription = pm._sUpdateDescription;
			_alProgramFiles = pm._alProgramFiles;
		}

		/// <summary>
		/// Names are compared with ==, so the match is exact and case-sensitive; versions are not
		/// checked here.
		/// </summary>
		public bool IsCompatibleManifest(ProgramManifest pmWithCmpr)
		{
			if(pmWithCmpr._sCompanyName != _sCompanyName)
				return false;
			if(pmWithCmpr._sProductName != _sProductName)
				return false;

			return true;
		}

		/// <summary>
		/// Yields a manifest with the other's header and only those of its files that this one
		/// lacks or has at a lower version. Null means nothing to apply: the other is null, names a
		/// different product or company, has a lower version than this one, or lists no files;
		/// equal versions still go through.
		/// </summary>
		public  ProgramManifest MathWith(ProgramManifest pmWithCmpr)// this together pmWithCmpr
		{
			if(pmWithCmpr == null)
				return null;

			if(IsCompatibleManifest(pmWithCmpr) == false)
				return null;
			
			if(LornetroVersionHelper.CmprVersion(_sVersion, pmWithCmpr._sVersion) > 0) 
			{
				return null;
			}
			
			if(pmWithCmpr._alProgramFiles == null)
				return null;
			if(pmWithCmpr._alProgramFiles.Count <= 0)
				return null;
			
			ProgramManifest pmNewManifest = new ProgramManifest();
			pmNewManifest._sCompanyName = pmWithCmpr._sCompanyName;
			pmNewManifest._sProductName = pmWithCmpr._sProductName;
			pmNewManifest._sUpdateDescription = pmWithCmpr._sUpdateDescription;
			pmNewManifest._sUpdateShortData = pmWithCmpr._sUpdateShortData;
			pmNewManifest._sVersion = pmWithCmpr._sVersion;
			
			
			pmNewManifest._alProgramFiles = new System.Collections.ArrayList();
			

			for(int i = 0; i < pmWithCmpr._alProgramFiles.Count; i++)
			{
				ProgramFile pfCmpr = (ProgramFile)(pmWithCmpr._alProgramFiles[i]);
				ProgramFile pfExst = null;
                try
				{
				
					// FindInArray gives -1 for an unknown name, so the indexer throws and the
					// empty catch leaves pfExst null, which marks the file as new.
					pfExst = (ProgramFile)(this._alProgramFiles[this.FindInArray(pfCmpr._sFileName, this._alProgramFiles)]);
				}
				catch
				{}

				if(pfExst == null)
				{
					pmNewManifest._alProgramFiles.Add(pfCmpr);
					continue;
				}

				if(LornetroVersionHelper.CmprVersion(pfExst._sVersion, pfCmpr._sVersion) < 0)
				{
					pmNewManifest._alProgramFiles.Add(pfCmpr);				
				}
			}

			return pmNewManifest;
		}

		/// <summary>
		/// Builds the full manifest as it would be after the update: the guards and file selection
		/// match MathWith, but the result keeps every current file that is not replaced and then
		/// appends the replacements, so kept files come first in their old order.
		/// </summary>
		public ProgramManifest MathUnion(ProgramManifest pmWithCmpr)// this union pmWithCmpr
		{
			if(pmWithCmpr == null)
				return null;

			if(IsCompatibleManifest(pmWithCmpr) == false)
				return null;
			
			if(LornetroVersionHelper.CmprVersion(this._sVersion, pmWithCmpr._sVersion) > 0) 
			{
				return null;
			}
			
			if(pmWithCmpr._alProgramFiles == null)
				return null;
			if(pmWithCmpr._alProgramFiles.Count <= 0)
				return null;
			
			ProgramManifest pmNewManifest = new ProgramManifest();
			pmNewManifest._sCompanyName = pmWithCmpr._sCompanyName;
			pmNewManifest._sProductName = pmWithCmpr._sProductName;
			pmNewManifest._sUpdateDescription = pmWithCmpr._sUpdateDescription;
			pmNewManifest._sUpdateShortData = pmWithCmpr._sUpdateShortData;
			pmNewManifest._sVersion = pmWithCmpr._sVersion;
			
			ArrayList	alUpdateFiles = new ArrayList();
			
			for(int i = 0; i < pmWithCmpr._alProgramFiles.Count; i++)
			{
				ProgramFile pfCmpr = (ProgramFile)(pmWithCmpr._alProgramFiles[i]);
				ProgramFile pfExst = null;
                try
				{	pfExst = (ProgramFile)(this._alProgramFiles[this.FindInArray(pfCmpr._sFileName, this._alProgramFiles)]);
				}
				catch
				{}

				if(pfExst == null)
				{	alUpdateFiles.Add(pfCmpr);
					continue;
				}
				if(LornetroVersionHelper.CmprVersion(pfExst._sVersion, pfCmpr._sVersion) < 0)
					alUpdateFiles.Add(pfCmpr);				
			}

			
			pmNewManifest._alProgramFiles = new System.Collections.ArrayList();

			//удалить из файлов программы заменяемые			
			for(int i = 0; i < _alProgramFiles.Count; i++)
			{	ProgramFile pf = (ProgramFile)_alProgramFiles[i];
				// Replaced entries are dropped by name, so each updated file appears once instead
				// of beside its old entry.
				if( -1 == FindInArray(pf._sFileName, alUpdateFiles))
					pmNewManifest._alProgramFiles.Add(pf);
			}

			//добавить обновленные
			for(int i = 0; i < alUpdateFiles.Count; i++)
			{	pmNewManifest._alProgramFiles.Add(alUpdateFiles[i]);
			}


			return pmNewManifest;
		}


		/// <summary>
		/// Returns the index of the first entry with exactly this name, or -1 for a null or empty
		/// list or when nothing matches; every entry must be a ProgramFile or the cast throws.
		/// </summary>
		private int FindInArray(string sFileName, ArrayList	al)
		{
			if(al == null || al.Count <= 0)
				return -1;

			for(int i = 0; i < al.Count; i++)
			{	
				if(((ProgramFile)(al[i]))._sFileName == sFileName)
					return i;
			}

			return -1;
		}
	
		public static string GetDescription()
		{
			ProgramManifest pm = new ProgramManifest();
			pm.LoadFromFile(Application.StartupPath + nmRegMUIConst.nmMUIConst.sAppDescFileName);

			return  pm._sUpdateDescription;
		}
		public static string VersionToString()
		{
			return VersionToString(true);
		}
		/// <summary>
		/// Reads the manifest from disk on every call; the format gets the shared version constant
		/// and the manifest's major part, plus the minor part when WithBuildNumber is set.
		/// </summary>
		public static string VersionToString(bool WithBuildNumber)
		{
			ProgramManifest pm = new ProgramManifest();
			pm.LoadFromFile(Application.StartupPath + nmRegMUIConst.nmMUIConst.sAppDescFileName);

			if(WithBuildNumber)
				return String.Format(nmRegMUIConst.nmMUIConst.csVersionStringFormatWithBuildNumber,
					nmSharedConst.nmVersionConst.SoldeLinVersion,
					LornetroVersionHelper.GetMajorPart(pm._sVersion),
					LornetroVersionHelper.GetMinorPart(pm._sVersion));


			return String.Format(nmRegMUIConst.nmMUIConst.csVersionStringFormat,
				nmSharedConst.nmVersionConst.SoldeLinVersion,
				LornetroVersionHelper.GetMajorPart(pm._sVersion));

		}
		/// <summary>
		/// Compares sVersion with the string VersionToString() returns, using major, minor and
		/// build only.
		/// </summary>
		public static bool IsGreaterThanCurrent(string sVersion)
		{
			int iRes = LornetroVersionHelper.CmprVersion(VersionToString(), sVersion);
			return iRes < 0;
		}
	}

}
