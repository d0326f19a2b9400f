/*
 * Records the kinds of failure that models report, decides whether each should be shown, and
 * builds a caption and message text for a single failure. nmCrashInfoSettings.ConfirmPoint looks
 * up an entry in its nmCrashInfoCln by code and text fields, adds one if none matches, and returns
 * the show or hide decision from the ShowType mode. nmCrashIncident keeps only a position in the
 * active project's entry list, plus time, IP and elapsed seconds, and resolves its entry through
 * that position when formatting. Copying the settings rebuilds the list using each entry's own
 * CreateCopy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using nmShared;

using nmMUI;

namespace nmProjInfo
{
	/// <summary>
	/// Entry order matters, because nmCrashIncident refers to entries by position.
	/// </summary>
	[Serializable()]
	public class nmCrashInfoCln : CollectionBase
	{
		public int Add(nmCrashInfo nmdfiItem)
		{ return base.List.Add(nmdfiItem);}
		/// <summary>
		/// Reads the new entry back at the index that Add reports.
		/// </summary>
		public nmCrashInfo AddNew()
		{ return Item(Add(new nmCrashInfo() ));}

		public nmCrashInfo Item(int iIndex)
		{ return (nmCrashInfo)base.List[iIndex];}

		/// <summary>
		/// Returns the first entry whose code and six text fields all match, or null when none does
		/// or the list is empty. Caption and logs are not part of the key, so two reports that
		/// differ only in caption share one entry.
		/// </summary>
		public nmCrashInfo Item(int iCode, string sMessage, string sModelName, string sFileName, string sParamName, string sRefPoint, string sTaskName)
		{
			for (int i = 0; i < this.Count; ++i)
			{
				nmCrashInfo ci = this.Item(i);
				if (ci.Code == iCode && nmCrashInfo.IsEqualStr(ci.Description, sMessage) && nmCrashInfo.IsEqualStr(ci.ModelName, sModelName) && nmCrashInfo.IsEqualStr(ci.FileName, sFileName) && nmCrashInfo.IsEqualStr(ci.ParamName, sParamName) && nmCrashInfo.IsEqualStr(ci.RefPoint, sRefPoint) && nmCrashInfo.IsEqualStr(ci.TaskName,sTaskName) )
				{
					return ci;
				}
			}
			return null;
		}

		public int IndexOf(nmCrashInfo nmdfiItem)
		{ return nmListHelper.IndexOf(base.List, nmdfiItem);}

		public bool CheckBounds(int iIndex)
		{ return nmListHelper.CheckBounds(base.List, iIndex);}

		public bool Move(nmCrashInfo nmdfiItem, int iIndexNew)
		{ return nmListHelper.Move(List, nmdfiItem, iIndexNew);}
		
		public void SelectAll(bool bChecked)
		{
			for (int i = 0; i < this.Count; ++i)
			{
				this.Item(i).Checked = bChecked;
			}
		}

		public nmCrashInfoCln CreateCopy()
		{
			nmCrashInfoCln Copy = new nmCrashInfoCln();
			foreach(nmCrashInfo ci in this)
			{
				Copy.Add(ci.CreateCopy());
			}
			return Copy;
		}
	}
    
	/// <summary>
	/// Holds the project's filter mode together with every failure point seen so far.
	/// </summary>
	[Serializable()]
	public class nmCrashInfoSettings
	{
		public nmCrashInfoShowType ShowType = nmCrashInfoShowType.ShowList;
		public nmCrashInfoUnknownShowType UnknownShowType = nmCrashInfoUnknownShowType.Show;
		public nmCrashInfoCln InfoList = new nmCrashInfoCln();

		public nmCrashInfoSettings CreateCopy()
		{
			nmCrashInfoSettings Copy = new nmCrashInfoSettings();
			Copy.ShowType = ShowType;
			Copy.UnknownShowType = UnknownShowType;
			Copy.InfoList = InfoList.CreateCopy();
			return Copy;
		}
		/// <summary>
		/// Overload that discards the entry it finds or creates.
		/// </summary>
		public bool ConfirmPoint(int iCode, string sCaption, string sDescription, string sModelName = null, string sFileName = null, string sParamName = null, string sRefPoint = null, string sTaskName = null, Dictionary<string, string> logs = null)
		{
			nmCrashInfo ObjCrashInfo = null;
			return this.ConfirmPoint(iCode, sCaption, sDescription, sModelName, sFileName, sParamName, sRefPoint, sTaskName, logs, out ObjCrashInfo);
		}
		public bool ConfirmPoint(int iCode, string sCaption, string sDescription, string sModelName, string sFileName, string sParamName, string sRefPoint, string sTaskName, Dictionary<string, string> logs, out nmCrashInfo objCrashInfo)
		{
			// The lookup and the possible add happen under one lock on this object, so concurrent
			// reports of the same new point cannot both add an entry.
			lock (this)
			{
				objCrashInfo = InfoList.Item(iCode, sDescription, sModelName, sFileName, sParamName, sRefPoint,sTaskName);
				
				bool bCheck;
				switch (this.ShowType)
				{
					case nmCrashInfoShowType.ShowAll: bCheck = true; break;
					case nmCrashInfoShowType.HideAll: bCheck = false; break;
					case nmCrashInfoShowType.ShowList:
						// In list mode, a known entry's own Checked flag decides, and an unknown
						// point falls back to UnknownShowType.
						bCheck = objCrashInfo != null ? objCrashInfo.Checked : nmCrashInfoUnknownShowType.Show == UnknownShowType;
						break;
					default: bCheck = false; break;
				}
				if (null == objCrashInfo)
				{
					if (-13==iCode) //disable check by default
					{
						bCheck = false;
					}
					// The new entry stores the computed flag, so later reports of the same point
					// reuse it.
					objCrashInfo = this.InfoList.Item(InfoList.Add(new nmCrashInfo(bCheck, iCode, sCaption, sDescription, sModelName, sFileName, sParamName, sRefPoint, sTaskName, logs)));
				}
				else //if have and have no log
				{
					// An existing entry takes the incoming logs only while it has none; logs it
					// already holds are kept.
					if (  objCrashInfo.Logs==null || objCrashInfo.Logs.Count==0 )
					{
						if (logs != null)
							objCrashInfo.Logs = logs;
					}
				}
				// Example: under ShowAll, the first report of code -13 returns false because
				// bCheck was cleared above, while later reports find the entry and return true.
				return nmCrashInfoShowType.ShowList != this.ShowType ? bCheck : objCrashInfo.Checked;
			}
		}
	}

	[Serializable()]
	public class nmCrashIncident
	{
		/// <summary>
		/// A value of -1 means there is no entry.
		/// </summary>
		public int InfoIndex = -1;

		public nmCrashInfo Info
		{
			// Resolved on every read against whichever project is active now. The index is not
			// range-checked here, so it must stay valid if the list is reordered or shrunk.
			get{return (InfoIndex >= 0 && nmProjInfoCls.ActiveProject != null) ? nmProjInfoCls.ActiveProject.CrashInfoSettings.InfoList.Item(InfoIndex) : null;}
		}
		public string IP;
		public int ElapsedSeconds = -1;
		/// <summary>
		/// Zero ticks marks an unknown time, which removes it from the message.
		/// </summary>
		public DateTime FailureTime = new DateTime(0);

		public void ApplyTo(nmCrashIncident target)
		{
			target.InfoIndex = InfoIndex;
			target.IP = IP;
			target.ElapsedSeconds = ElapsedSeconds;
			target.FailureTime = FailureTime;
		}

		/// <summary>
		/// Joins four rows with CRLF, each row a header and value separated by a tab. An empty row
		/// still leaves a blank line.
		/// </summary>
		public static string MakeAbnormalMessage(string abnormalDesc,
			string modelName, string modelPath, string ip, int elapsedSeconds, DateTime failureTime)
		{
			// The header and value rows mirror each other: the time appears only when failureTime
			// is set, the IP only when ip is non-empty, and ", " only when both are present.
			string timeHeader = (failureTime.Ticks == 0 ? "" : "Время" + (string.IsNullOrEmpty(ip) ? "" : ", ")) + (string.IsNullOrEmpty(ip) ? "" : nmMUISupport.csAbnormalTableRowHeader_IP);
			string time = (failureTime.Ticks == 0 ? "" : failureTime.ToString("HH:mm:ss") + (string.IsNullOrEmpty(ip) ? "" : ", ")) + (string.IsNullOrEmpty(ip) ? "" : ip);
			string sTime = string.IsNullOrEmpty(timeHeader) ? "" : timeHeader + "\t" + time;

			string modelHeader = string.IsNullOrEmpty(modelName) ? "" : (nmMUISupport.csAbnormalTableRowHeader_Model + "\t" + modelName + " (" + modelPath + ")");
			// Example: 3725 seconds formats as 01:02:05.
			string sElapsedTime = elapsedSeconds < 0 ? "" : string.Format("{0}\t{1}", nmMUISupport.csAbnormalTableRowHeader_ElapsedTime, new TimeSpan(0, 0, elapsedSeconds));
			
			// abnormalDesc must not be null. A tab is added after each additional-info marker so
			// the text that follows lines up as a table column.
			string desc = nmMUISupport.csErrBodyBegin + abnormalDesc.Replace(nmMUISupport.csErrAdditionalInfo, nmMUISupport.csErrAdditionalInfo + "\t");
			return string.Join("\r\n", new string[]{sTime, modelHeader, sElapsedTime, desc});
		}
		public static string MakeAbnormalMessage(nmModelInfo m, string abnormalDesc, string ip, int elapsedSeconds, DateTime failureTime)
		{
			return MakeAbnormalMessage(abnormalDesc,
				m == null ? "" : m.Name, m == null ? "" : m.LocalPath,
				ip, elapsedSeconds, failureTime);
		}
		public static string MakeAbnormalMessage(nmModelInfo m, nmCrashIncident crash)
		{
			// A missing entry or a null description becomes an empty string, so this path never
			// hands null to the formatter above.
			return crash == null ? "" : MakeAbnormalMessage(m, crash.Info == null || crash.Info.Description == null ? "" : crash.Info.Description, crash.IP, crash.ElapsedSeconds, crash.FailureTime);
		}
		public string MakeAbnormalMessage(nmModelInfo m)
		{
            return nmCrashIncident.MakeAbnormalMessage(m, this);
		}

		/// <summary>
		/// A non-empty caption is returned unchanged; otherwise the code selects a caption from the
		/// resource texts.
		/// </summary>
		public static string MakeAbnormalCaption(int errCode, string caption = null)
		{
			if (!string.IsNullOrEmpty(caption))
				return caption;
			// A non-negative code returns the unspecified-error caption here.
			if (errCode >= 0)
				return nmMUISupport.csUnspecifiedErrCaption;
			else
			{
				switch (errCode)
				{
					case -7: return nmMUISupport.csAutosaveErrCaption;
					case -8: return nmMUISupport.csFileTemplateParamBadCoordCaption;
					case -9: return "NM_ERR_CALCULATE_DEPENDENT_IN_PARAM_ERROR";
					case -10: return nmMUISupport.csParamFormulaCalcErrCaption;
					case -1: return nmMUISupport.csFileTemplateParamCannotConvertDataCaption;
					case -11: return nmMUISupport.csFileTemplateParamBadCoordCaption;
					case -3: return nmMUISupport.csFileTemplateRefPointNotFoundCaption;
					case -2: return nmMUISupport.csFileTemplateParamCannotConvertData;
					case -12: return nmMUISupport.csFileTemplateAllParamsNotFoundCaption;
					case -5: return nmMUISupport.cs_nmThreadCore_ApprModelParamErr_Caption;
					case -13:return nmMUISupport.csModelUserTimeoutCaption;
					case -4: return nmMUISupport.csFileTemplateAllParamsNotFoundCaption;
					case -6: return nmMUISupport.csParamValueTruncErrCaption;
					case -14: return nmMUISupport.csUserBreakErrCaption;
					default: return nmMUISupport.csModelCriticalErrorCaption;
				}
			}
		}
		/// <summary>
		/// Returns an empty string when the incident has no resolvable entry; otherwise the entry's
		/// stored caption takes precedence over the code.
		/// </summary>
		public string MakeAbnormalCaption()
		{
			return this.Info != null ? nmCrashIncident.MakeAbnormalCaption(Info.Code, Info.Caption) : "";
		}
	}
}
