/*
 * Parses dotted version strings with System.Version and compares them by major, minor and build
 * only, so the revision never affects a comparison. Every call builds a new Version, so a null or
 * malformed string throws.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace ZalraVio
{
	/// <summary>
	/// Summary description for LornetroVersionHelper.
	/// </summary>
	public class LornetroVersionHelper
	{
		public static int GetMajorPart(string sVersion)
		{
			Version v = new Version(sVersion);
			return v.Major;
		}
		public static int GetMinorPart(string sVersion)
		{
			Version v = new Version(sVersion);
			return v.Minor;
		}
		/// <summary>
		/// Version returns -1 for a missing component, so GetBuildPart("1.2") is -1 and
		/// GetRevisionPart("1.2.3") is -1.
		/// </summary>
		public static int GetBuildPart(string sVersion)
		{
			Version v = new Version(sVersion);
			return v.Build;
		}
		public static int GetRevisionPart(string sVersion)
		{
			Version v = new Version(sVersion);
			return v.Revision;
		}
		public static string GetVersionString(int iMajor, int iMinor, int iBuild, int iRev)
		{
			Version v = new Version(iMajor, iMinor, iBuild, iRev);
			return v.ToString();
		}
		public static string TryGetVersionFromFile(string sFullPathToFile)
		{
			// FileVersion comes from the file's version resource and may be null when the file has
			// none; a missing file throws.
			FileVersionInfo verInfo = FileVersionInfo.GetVersionInfo(sFullPathToFile);
			return verInfo.FileVersion;
		}
		public static int CmprVersion(string sVersionOne, string sVersionTwo)
		{
			return CmprMajMin(sVersionOne, sVersionTwo);
		}
		/// <summary>
		/// Returns 1, -1 or 0, and the most significant differing part decides: "1.3.0" vs "1.2.9"
		/// gives 1 because minor 3 &gt; 2, and "1.2" vs "1.2.0" gives -1 because the missing build
		/// is -1 &lt; 0.
		/// </summary>
		public static int CmprMajMin(string sVersionOne, string sVersionTwo)
		{
			int[] version1Array = new int[3]{GetMajorPart(sVersionOne),
											 GetMinorPart(sVersionOne),	
											 GetBuildPart(sVersionOne)};
			int[] version2Array = new int[3]{GetMajorPart(sVersionTwo),
											 GetMinorPart(sVersionTwo),	
											 GetBuildPart(sVersionTwo)};

			if(version1Array[0] == version2Array[0] &&
				version1Array[1] == version2Array[1])
			{
				if(version1Array[2] > version2Array[2])
					return 1;
				if(version1Array[2] < version2Array[2])
					return -1;
			}
			if(version1Array[0] == version2Array[0])
			{
				if(version1Array[1] > version2Array[1])
					return 1;
				if(version1Array[1] < version2Array[1])
					return -1;
			}
			if(version1Array[0] > version2Array[0])
				return 1;
			if(version1Array[0] < version2Array[0])
				return -1;

			return 0;
		}
	}
}
