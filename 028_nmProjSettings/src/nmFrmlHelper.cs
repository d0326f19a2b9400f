/*
 * Finds task formulas that refer to file parameters and, once the user confirms, resets those
 * formulas to "0". For each task, a parameter's ID is turned into the string that task's formulas
 * use. FindParamInFormula looks for that string as a whole token in aggregate input parameters and
 * synthetic parameters. Results for a parameter, file or model go into Hashtables keyed by
 * parameter ID, each value an array of task/parameter pairs. ConfirmDeleteParamsInFormulas lists
 * these hits in a message box and only on OK hands them to DropFormulas.
 */
namespace nmProjSettings
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using System.Text;
	using nmMUI ;

	/// <summary>
	/// Summary description for nmFrmlHelper.
	/// </summary>
	public class nmFrmlHelper
	{
		#region "Helpers"
		/// <summary>
		/// One hit: the task, and the in-task or synthetic parameter whose formula holds the
		/// reference.
		/// </summary>
		class FoundTaskParamInfo
		{
			public nmProjInfo.nmTaskInfo Task;
			public object Param;

			public FoundTaskParamInfo(nmProjInfo.nmTaskInfo task, object param)
			{
				Task = task;
				Param = param;
			}
		}

		/// <summary>
		/// Определяет: содержит ли строка формулы параметр с идентификатором - stringID
		/// </summary>
		private static bool FindParamInFormula(string formula, string stringID)
		{
			if (formula == null || stringID == null)
				return false;

			int index1 = formula.IndexOf(stringID);

			// A hit counts only if each neighbour is the string's edge or one of the separator
			// characters. E.g. ID "P1" in "a+P12*2" is followed by '2' and is rejected, while
			// "P12" sits between '+' and '*' and matches. The search then resumes one character
			// further on, so overlapping occurrences are also tried.
			while (index1 >= 0)
			{
				int index2 = index1 + stringID.Length;
				if (
					( 
						index1 == 0 || 
						(
							"^=+-*/ ().,;".IndexOf(formula[index1-1])>=0
						) 
					) &&
					(
						index2 == formula.Length || 
						(
							"^=+-*/ ().,;".IndexOf(formula[index2])>=0
						) 
					))
					return true;

				if (index1 >= formula.Length) break;
				index1 = formula.IndexOf(stringID, index1 + 1);
			}
			return false;
		}
		#endregion

		#region "FindParamInFormulas"

		/// <summary>
		/// Определяет: есть ли в формулах param.ID
		/// </summary>

		private static object[] FindParamInFormulas(nmProjInfo.nmProjInfoCls ProjInfo, nmProjInfo.nmFileParamInfo paramInfo, Hashtable hashIgnore)
		{
			ArrayList arrFound = new ArrayList();
			// Constant-format and special parameters are never reported; for them the result is an
			// empty array.
			if (nmProjInfo.nmFileParamFormatType.ConstFormat == paramInfo.Format.FormatType || 
				nmProjInfo.nmFileParamType.Special == paramInfo.Type) return arrFound.ToArray();

			foreach(nmProjInfo.nmTaskInfo taskInfo in ProjInfo.Tasks)
			{
				// The string ID depends on the task, so it is recomputed for each one.
				string paramStringID = nmProjInfo.nmTaskParamHelper.ParamStringIdFromRefID(ProjInfo, taskInfo, paramInfo.ID);
				//Ищем в параметрах задачи
				foreach(nmProjInfo.nmInTaskParamInfo param in taskInfo.InParams)
				{
					// Skips the aggregate parameter bound to this very parameter and any bound to
					// an ID in hashIgnore; synthetic parameters below are searched without either
					// filter.
					if(nmProjInfo.nmInTaskParamType.Aggregate == param.Type && paramInfo.ID != param.RefID)
					{
						if(hashIgnore == null || !hashIgnore.ContainsKey(param.RefID))
						{
							if(FindParamInFormula(param.Formula, paramStringID))
							{
								arrFound.Add(new FoundTaskParamInfo(taskInfo, param));
							}
						}
					}
				}

				foreach(nmProjInfo.nmSyntheticTaskParamInfo param in taskInfo.SyntheticParams)
				{
					if(FindParamInFormula(param.Formula, paramStringID))
					{
						arrFound.Add(new FoundTaskParamInfo(taskInfo, param));
					}
				}
			}
			return arrFound.ToArray();
		}

		public static object[] FindParamInFormulas(nmProjInfo.nmProjInfoCls ProjInfo, nmProjInfo.nmFileParamInfo paramInfo)
		{
			return FindParamInFormulas(ProjInfo, paramInfo, null);
		}

		private static Hashtable FindParamsInFormulas(nmProjInfo.nmProjInfoCls ProjInfo, nmProjInfo.nmDataFileInfo fileInfo, Hashtable hashIgnore)
		{
			Hashtable hashFound = new Hashtable();
			foreach(nmProjInfo.nmFileParamInfo param in fileInfo.Params)
			{
				object[] arrFound = FindParamInFormulas(ProjInfo, param, hashIgnore);
				// Only parameters with at least one hit get a key.
				if(arrFound != null && arrFound.Length!=0)
					hashFound.Add(param.ID, arrFound);
			}
			return hashFound;
		}

		/// <summary>
		/// Определяет: есть ли в формулах параметры - fileInfo
		/// </summary>

		public static Hashtable FindParamsInFormulas(nmProjInfo.nmProjInfoCls ProjInfo, nmProjInfo.nmDataFileInfo fileInfo)
		{
			// Every parameter of the file goes into hashIgnore. Aggregates bound to any of the
			// file's own parameters are therefore not searched, and only references from other
			// aggregates and from synthetic formulas are listed.
			Hashtable hashIgnore = new Hashtable();
			foreach(nmProjInfo.nmFileParamInfo param in fileInfo.Params)
			{
				hashIgnore.Add(param.ID, param);
			}
			return FindParamsInFormulas(ProjInfo, fileInfo, hashIgnore);
		}

		private static Hashtable FindParamsInFormulas(nmProjInfo.nmProjInfoCls ProjInfo, nmProjInfo.nmModelInfo modelInfo, Hashtable hashIgnore)
		{
			//Ищем в файлах модели
			Hashtable hashFound = new Hashtable();
	
			foreach(nmProjInfo.nmDataFileInfo fileInfo in modelInfo.InFiles)
			{
				Hashtable hashFoundLoc = FindParamsInFormulas(ProjInfo, fileInfo, hashIgnore);
				foreach(object refID in hashFoundLoc.Keys)
				{
					// Hashtable.Add throws if the same parameter ID turns up in two files.
					hashFound.Add(refID, hashFoundLoc[refID]);
				}
			}

			foreach(nmProjInfo.nmDataFileInfo fileInfo in modelInfo.OutFiles)
			{
				Hashtable hashFoundLoc = FindParamsInFormulas(ProjInfo, fileInfo, hashIgnore);
				foreach(object refID in hashFoundLoc.Keys)
				{
					hashFound.Add(refID, hashFoundLoc[refID]);
				}
			}
			return hashFound;
		}

		/// <summary>
		/// Определяет: есть ли в формулах параметры модели
		/// </summary>
		public static Hashtable FindParamsInFormulas(nmProjInfo.nmProjInfoCls ProjInfo, nmProjInfo.nmModelInfo modelInfo)
		{
			// hashIgnore - параметры, которые не нужно анализировать
			Hashtable hashIgnore = new Hashtable();
			foreach(nmProjInfo.nmDataFileInfo fileInfo in modelInfo.InFiles)
				foreach(nmProjInfo.nmFileParamInfo param in fileInfo.Params)
				{
					hashIgnore.Add(param.ID, param);
				}

			foreach(nmProjInfo.nmDataFileInfo fileInfo in modelInfo.OutFiles)
				foreach(nmProjInfo.nmFileParamInfo param in fileInfo.Params)
				{
					hashIgnore.Add(param.ID, param);
				}
			return FindParamsInFormulas(ProjInfo, modelInfo, hashIgnore);
		}

		#endregion
		#region "Drop & Confirm"
		private static void DropFormulas(Hashtable hashFound)
		{
			if(hashFound == null || hashFound.Count == 0)
				return;

			// Keys are unboxed as uint here, so the IDs used as keys must be stored as uint.
			foreach(uint key in hashFound.Keys)
			{
				foreach(FoundTaskParamInfo taskParamInfo in (Array)hashFound[key])
				{
					// Input and synthetic formulas are overwritten with "0"; output parameters are
					// left as they are.
					if(taskParamInfo.Param is nmProjInfo.nmInTaskParamInfo)
					{
						((nmProjInfo.nmInTaskParamInfo)taskParamInfo.Param).Formula = "0" ;
					}
					else if(taskParamInfo.Param is nmProjInfo.nmOutTaskParamInfo)
					{
					}
					else if(taskParamInfo.Param is nmProjInfo.nmSyntheticTaskParamInfo)
					{
						((nmProjInfo.nmSyntheticTaskParamInfo)taskParamInfo.Param).Formula = "0" ;
					}
				}
			}
		}

		/// <summary>
		/// Returns true at once when there is nothing to confirm; otherwise returns the user's
		/// choice, and OK also clears the listed formulas.
		/// </summary>
		public static bool ConfirmDeleteParamsInFormulas(Control ctrl, nmProjInfo.nmProjInfoCls ProjInfo, Hashtable hashFound)
		{
			if(hashFound == null || hashFound.Count == 0)
				return true;

			StringBuilder builder = new StringBuilder();
			foreach(uint key in hashFound.Keys)
			{
				foreach(FoundTaskParamInfo taskParamInfo in (Array)hashFound[key])
				{
					string AggrParam = null;
					string SyntesParam = null;

					if(taskParamInfo.Param is nmProjInfo.nmInTaskParamInfo)
					{
						nmProjInfo.nmInTaskParamInfo inparamInfo  = (nmProjInfo.nmInTaskParamInfo)taskParamInfo.Param;

						AggrParam = ProjInfo.IdToFileParamName(inparamInfo.RefID);
						SyntesParam = inparamInfo.Formula ;
					}
					else if(taskParamInfo.Param is nmProjInfo.nmOutTaskParamInfo)
					{
					}
					else if(taskParamInfo.Param is nmProjInfo.nmSyntheticTaskParamInfo)
					{
						nmProjInfo.nmSyntheticTaskParamInfo taskSyntesParamInfo = (nmProjInfo.nmSyntheticTaskParamInfo)taskParamInfo.Param;
						AggrParam = taskSyntesParamInfo.Name;
						SyntesParam = taskSyntesParamInfo.Formula ;
					}

					// The reference string is built for the selected task, not for the task where
					// the hit was found. The format arguments are the parameter's name, its
					// reference string, the referencing parameter's name, that parameter's formula
					// and the task name.
					string paramStringID = nmProjInfo.nmTaskParamHelper.ParamStringIdFromRefID(ProjInfo, ProjInfo.Tasks.SelectedTask, key);
					string aggregateParam = ProjInfo.IdToFileParamName(key);

					builder.AppendFormat(nmMUISupport.csDeleteParam_Format,
						aggregateParam, paramStringID, AggrParam, SyntesParam, taskParamInfo.Task.Name);
				}
			}

			if(builder.Length == 0) return true;

			string Text = string.Format(nmMUISupport.csDeleteParam_Format2, builder.ToString());
			
			bool bRet = DialogResult.OK == nmWinControls.nmMessageBox.Show(ctrl,
				Text, nmMUISupport.csDeleteParam_ConfirmCaption,
				MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

			// Formulas are reset only after OK; Cancel leaves the project unchanged.
			if(bRet) DropFormulas(hashFound);

			return bRet;
		}
		#endregion
	}
}
