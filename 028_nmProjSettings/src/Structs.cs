/*
 * Declares small enums and structs shared across the settings code. They cover XML text-part
 * categories, draw states, parsed-parameter records holding a nested ParamPos, autoselect modes,
 * core-run outcomes and add-in name/path pairs.
 */
using System;

using nmShared;
using nmProjInfo;
using nmNetworkTools;

using nmProjSettings.plugins;
using nmProjSettings.plugins.ModelConnectionAPI;
using nmProjSettings.plugins.PYTHON;
using nmProjSettings.plugins.КОМПАС3D;

using Microsoft.Vbe.Interop;
using System.Xml.Serialization;

namespace nmProjSettings
{
	#region enum nmXMLTextPartType
	public enum nmXMLTextPartType
	{
		xmlTagName,
		xmlTagText,

		xmlTagValue,

		xmlAttributeName,
		xmlAttributeValue,

		xmlOther
	};
	#endregion


	#region enum DrawType 
	public enum DrawType
	{
		normal,
		selected,
		transparent
	};
	#endregion //enum DrawType 

	#region struct ParamPos
	public struct ParamPos
	{
		public int iStartIndex;
		public int iLen;
	}
	#endregion //struct ParamPos

	#region struct ParsedParam
	public struct ParsedParam
	{
		public String sName;
		public String sValue;
		public nmFileParamType ParamType;
		public nmFileParamFormatType FormatType;
		public String sRefPointName;
		public ParamPos pos;
		public String sDesc;
	}
	#endregion //struct ParsedParam

	#region enum ParamsAutoselectModes
	public enum ParamsAutoselectModes
	{
		AllNumericValues,
		NamesAndValuesRowsPair,
		NameValuePairs,
		ValueNamePairs,
		/// <summary>
		/// ByNameAndGroup has the value 1, the same as NamesAndValuesRowsPair. The two compare
		/// equal, and ToString on that value may yield either name.
		/// </summary>
		ByNameAndGroup = NamesAndValuesRowsPair // The same values under the names that nmProjSettings uses.
	};
	#endregion //enum ParamsAutoselectModes

	#region enum RunCoreResults
	public enum RunCoreResults
	{
		OK,
		Cancel,
		Unexpected,
		rcrOk = OK, rcrCancel = Cancel, rcrError = Unexpected, // The same values under the names that nmMain uses.
		/// <summary>
		/// OK, Cancel and Unexpected are 0, 1 and 2, and each alias equals its target. Unknown is
		/// set to 3, so it stays distinct from all of them.
		/// </summary>
		Unknown = 3 // Not run yet (nmMain)
	};
	#endregion //enum RunCoreResults

	#region struct stAddIn
	public struct stAddIn
	{
		public String sName;
		public String sPath;
	}
	#endregion //struct stAddIn
}
