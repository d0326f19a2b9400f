/*
 * Defines marker strings for records written as "MARK|number" lines, and a helper that reads such
 * a line. Each public Is* method passes one marker to a shared parser. The parser returns the
 * number from the second field when the first field equals that marker, and zero otherwise.
 */
using System;

namespace nmShared
{
	public class DataMarkConsts
	{
		#region Data mark consts
		public DataMarkConsts()
		{
		}

		public static readonly string csExclFileMaxIDMark = "IOSOEXFILEMAXID";
		public static readonly string csExclFileMainDataMark = "IOSOEXFILE";
		public static readonly string csExcelFilePropsMark = "IOSOEXFILEPROPS";
		public static readonly string csMacroesDataMark = "IOSOEXFILEMACRO";
		public static readonly string csAddInsDataMark = "IOSOEXFILEADDIN";
		public static readonly string csExcelInParams = "IOSOEXFILEINPARAM";
		public static readonly string csExcelOutParams = "IOSOEXFILEOUTPARAM";
		/// <summary>
		/// Split character used by IsUniversalHelperFunc; only the first two fields of a line are
		/// read, and any further fields are ignored.
		/// </summary>
		public static readonly char cchrSeparator = '|';
		#endregion
	}

	public class DataMarkConstsHelper
	{
		//=====================================================================
		//Data mark function helpers
		//=====================================================================
		public static UInt32 IsExcelFileMaxIDMark(string sFileLine)
		{
			return IsUniversalHelperFunc(sFileLine, DataMarkConsts.csExclFileMaxIDMark);
		}

		public static UInt32 IsExcelFile(string sFileLine)
		{
			return IsUniversalHelperFunc(sFileLine, DataMarkConsts.csExclFileMainDataMark);
		}

		public static UInt32 IsExcelFileProps(string sFileLine)
		{
			return IsUniversalHelperFunc(sFileLine, DataMarkConsts.csExcelFilePropsMark);
		}

		public static UInt32 IsMacroesData(string sFileLine)
		{
			return IsUniversalHelperFunc(sFileLine, DataMarkConsts.csMacroesDataMark);
		}

		public static UInt32 IsExcelInParams(string sFileLine)
		{
			return IsUniversalHelperFunc(sFileLine, DataMarkConsts.csExcelInParams);
		}

		public static UInt32 IsExcelOutParams(string sFileLine)
		{
			return IsUniversalHelperFunc(sFileLine, DataMarkConsts.csExcelOutParams);
		}

		public static UInt32 IsAddInData(string sFileLine)
		{
			return IsUniversalHelperFunc(sFileLine, DataMarkConsts.csAddInsDataMark);
		}

		/// <summary>
		/// Returns zero when the line has fewer than two fields, when the second field is not a
		/// valid UInt32 (the conversion error is swallowed), or when the first field differs from
		/// the marker. A real value of zero therefore looks the same as no match. The first field
		/// must equal the whole marker, with case, so "IOSOEXFILEPROPS|42" checked against
		/// csExclFileMainDataMark gives 0, while "IOSOEXFILE|42" gives 42. A null line throws on
		/// Split.
		/// </summary>
		private static UInt32 IsUniversalHelperFunc(string sFileLine, string sStringDataMark)
		{
			string[] vSplit = sFileLine.Split(DataMarkConsts.cchrSeparator);
			if (vSplit == null || vSplit.Length < 2)
				return 0;
			UInt32 iOutVal = 0u;
			try
			{
				iOutVal = Convert.ToUInt32(vSplit[1]);

			}
			catch { }
			if (vSplit[0] != sStringDataMark)
			{
				iOutVal = 0u;
			}
			return iOutVal;
		}
	}
}
