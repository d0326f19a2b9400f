/*
 * Builds tooltip text for task parameters, mostly by forwarding to static and instance methods of
 * nmTaskInfo. Input parameters are formatted here: a line with the type name, then either the enum
 * values, the formula of a dependent parameter or soft bounds, followed by the parameter
 * description. PrepareTextForHTML turns such text into HTML-ready form. The output, synthetic and
 * through-parameter overloads return an empty string when a required argument is null.
 */
using System;
using System.Windows.Forms;

using nmShared;
using nmSharedConst;
using nmMUI;

using nmProjInfo;
using nmTaskSetting;

namespace nmTaskSetting
{
	/// <summary>
	/// Helper for task ToolTip generateion
	/// </summary>
	public class nmTaskParamToolTipHelper
	{
		#region  Public methods
		
		#region  Task Parameters

		#region  Static	Methods

		public nmTaskParamToolTipHelper() { }

		public static bool BoundsCheck(Object objLower, Object objUpper, nmTaskParamLimitType tpltLimitType)
		{
			return nmTaskInfo.BoundsCheck(objLower, objUpper, tpltLimitType);
		}

		public static bool BoundsCheck(Object objLower, Object objUpper, nmTaskParamLimitType tpltLimitType, bool bShowError)
		{
			return nmTaskInfo.BoundsCheck(objLower, objUpper, tpltLimitType, bShowError);
		}

		public static string BoundsToString(string sVarID, Object objLower, Object objUpper, 
											nmTaskParamLimitType tpltLimitType, Control wndOwner) 
		{
			return nmTaskInfo.BoundsToString(sVarID, objLower, objUpper, tpltLimitType, wndOwner);
		}

		public static string PrepareTextForHTML(string sInputStr)
		{
			sInputStr = sInputStr.Replace( "<", "&lt");
			sInputStr = sInputStr.Replace( ">", "&gt");

			//strip control tags
			sInputStr = sInputStr.Replace(	nmMUISupport.cs_nmInTaskParamType_Dependent, "");
			sInputStr = sInputStr.Replace(	nmMUISupport.cs_nmInTaskParamType_Independent, "");

			// Line breaks become <br> only after escaping, so the inserted tags are not turned
			// into &lt/&gt text.
			return sInputStr.Replace("\r\n", "<br>");
		}

		public static string GetTaskParamDesc(nmProjInfoCls projInfo, uint refID, int maxLen = 128, bool needCrLfToEnd = true)
		{
			return nmTaskInfo.GetParamDesc(projInfo, refID, maxLen, needCrLfToEnd);
		}

		/// <summary>
		/// Asks GetTaskParamDesc for the description with maxLen 128 and needCrLfToEnd true, and
		/// always appends it last.
		/// </summary>
		protected static string TaskParamToolTipText(nmProjInfoCls projInfo, 
													 nmTaskInfo nmti, 
													 nmInTaskParamInfo nmitpi, 
													 Control wndOwner)
		{
			string sID	= projInfo.GetStringID(nmitpi);
			string pDesc	= GetTaskParamDesc(projInfo, nmitpi.RefID, 128, true );;

			// Enum parameters return early, so their text shows the enum values and never a
			// formula or bounds.
			if(nmitpi.IsEnum)
			{
				return nmEnumHelper.StringFromInTaskParamType(nmitpi.Type) + "\r\n" + 
						nmTaskParamInfoHelper.EnumToString(nmitpi.dArrEnumVals) + pDesc;
			}
			
			string sMsg =	nmEnumHelper.StringFromInTaskParamType(nmitpi.Type) + "\r\n";
			
			switch(nmitpi.Type)
			{
				case nmInTaskParamType.nmInDependent:
				{
					// A dependent parameter reads as its string ID, an equals sign and its
					// formula, e.g. "X = A+B".
					sMsg += sID + " = " + nmitpi.Formula;
					break;
				}

				default:
				{
					// Every non-dependent, non-enum type shows its bottom and top limits formatted
					// as soft limits.
					sMsg += BoundsToString(sID, nmitpi.LimitBottom, nmitpi.LimitTop, 
						nmTaskParamLimitType.nmSoft, wndOwner);
					break;
				}
			}			
			return sMsg + pDesc;
		}

		protected	static	string TaskParamToolTipText( nmProjInfoCls projInfo, 
														 nmOutTaskParamInfo p, Control wndOwner)
		{
			// A null project or parameter gives an empty string instead of calling into
			// nmTaskInfo.
			if ( ( projInfo == null ) || ( p == null ) )
			{
				return "";
			}

			return nmTaskInfo.ParamToolTipText(projInfo, p, wndOwner, false);
		}

		protected static string TaskParamToolTipText(nmSyntheticTaskParamInfo p, 
													Control wndOwner)
		{
			if(p == null)
			{
				return "";
			}

			return nmTaskInfo.ParamToolTipText(p, wndOwner, false);
		}

		/// <summary>
		/// The index is passed to the task's own ParamToolTipText, with the same false flag as the
		/// other overloads.
		/// </summary>
		public	static	string TaskParamToolTipText( nmProjInfoCls projInfo, nmTaskInfo p, int iThroughParamIndex, Control wndOwner)
		{
			if ( ( projInfo == null ) || ( p == null ) )
			{
				return "";
			}

			return p.ParamToolTipText(projInfo, iThroughParamIndex, wndOwner, false);
		}
		#endregion  Static	Methods

		#endregion  Task Parameters

		#endregion  Public methods
	}
}
