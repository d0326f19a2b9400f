/*
 * Navigates the project tree in both directions. It turns a numeric element ID into a typed index
 * path (model, file, parameter or reference point), and turns such a path back into the ID or the
 * object it names. Lookups by ID, by string ID and by transfer link all build on IdToIndex and
 * ElemFromIndex. The same links drive display names, the transfer-target cache and
 * NextModelLevelCln, which groups models into run levels that a caller requests one after another,
 * feeding each result back in. The file also clears and merges the calculation protocols and
 * checks new parameter names for clashes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Text;
using System.Xml.XPath;
using System.Security.Cryptography;
using System.Xml.Schema;
using nmShared;
using nmSharedConst;
using System.Linq;

namespace nmProjInfo
{
	public partial class nmProjInfoCls : InmSerializeHelperSite, ISerializable
	{
		/// <summary>
		/// Searches the project depth-first and returns on the first element whose ID matches, so
		/// if an ID were duplicated the earliest element in this order wins. The order within each
		/// model is: the model itself, then each input file with its Params and then its RefPoints,
		/// then the output files the same way, then the safe files, then the tasks with their
		/// synthetic parameters, then the parametric tasks. If nothing matches, the freshly
		/// constructed index is returned unchanged.
		/// </summary>
		public nmProjInfoElemIndex IdToIndex(uint uiID)
		{
			nmProjInfoElemIndex ret = new nmProjInfoElemIndex();

			// IDs rejected by IdCheckBounds skip the whole search and get the default index.
			if (!IdCheckBounds(uiID))
				return ret;

			// Working path reused through the whole search and handed out as Indexes on a match.
			// Slots are [container, child, grandchild], and -1 marks a level that does not apply.
			// For example, the third parameter of the second input file of model 0 gives [0, 1,
			// 2].
			int[] arrInds = new int[3];
			for (int i = 0; i < arrInds.Length; i++)
				arrInds[i] = -1;

			for (int indModel = 0; indModel < this.Models.Count; indModel++)
			{
				nmModelInfo nmmiCur = this.Models[indModel];
				arrInds[0] = indModel;
				// Entering a new model resets the deeper levels so a model match reports
				// [indModel, -1, -1].
				arrInds[1] = arrInds[2] = -1;

				if (uiID == nmmiCur.ID)
				{
					ret.Type = nmProjInfoElemType.Model;
					ret.Indexes = arrInds;
					return (ret);
				}

				for (int indDF = 0; indDF < nmmiCur.InFiles.Count; indDF++)
				{
					nmDataFileInfo nmdfiCur = nmmiCur.InFiles[indDF];
					arrInds[1] = indDF;
					// A file match reports [model, file, -1]. The third slot is cleared so a value
					// left over from the previous file's parameter loop cannot leak into the
					// result.
					arrInds[2] = -1;

					if (uiID == nmdfiCur.ID)
					{
						ret.Type = nmProjInfoElemType.ModelFileIn;
						ret.Indexes = arrInds;
						return (ret);
					}

					for (int indParam = 0; indParam < nmdfiCur.Params.Count; indParam++)
					{
						arrInds[2] = indParam;

						if (uiID == nmdfiCur.Params[indParam].ID)
						{
							ret.Type = nmProjInfoElemType.ModelFileInParam;
							ret.Indexes = arrInds;
							return (ret);
						}
					}

					// Reference points share slot 2 with parameters. The element type in the
					// result, not the index, tells them apart.
					for (int indP = 0; indP < nmdfiCur.RefPoints.Count; indP++)
					{
						arrInds[2] = indP;

						if (uiID == nmdfiCur.RefPoints.Item(indP).ID)
						{
							ret.Type = nmProjInfoElemType.ModelFileInRefPoint;
							ret.Indexes = arrInds;
							return (ret);
						}
					}
				}

				for (int indDF = 0; indDF < nmmiCur.OutFiles.Count; indDF++)
				{
					nmDataFileInfo nmdfiCur = nmmiCur.OutFiles[indDF];
					arrInds[1] = indDF;
					arrInds[2] = -1;

					if (uiID == nmdfiCur.ID)
					{
						ret.Type = nmProjInfoElemType.ModelFileOut;
						ret.Indexes = arrInds;
						return (ret);
					}

					for (int indParam = 0; indParam < nmdfiCur.Params.Count; indParam++)
					{
						arrInds[2] = indParam;

						if (uiID == nmdfiCur.Params[indParam].ID)
						{
							ret.Type = nmProjInfoElemType.ModelFileOutParam;
							ret.Indexes = arrInds;
							return (ret);
						}
					}

					for (int indP = 0; indP < nmdfiCur.RefPoints.Count; indP++)
					{
						arrInds[2] = indP;

						if (uiID == nmdfiCur.RefPoints.Item(indP).ID)
						{
							ret.Type = nmProjInfoElemType.ModelFileOutRefPoint;
							ret.Indexes = arrInds;
							return (ret);
						}
					}
				}
				// SafeFiles is an array that may be null, so it is guarded, unlike the InFiles and
				// OutFiles collections. A match gives [model, safe-file index, -1].
				if (nmmiCur.SafeFiles != null)
				{
					for (int indD = 0; indD < nmmiCur.SafeFiles.Length; indD++)
					{
						arrInds[1] = indD;
						arrInds[2] = -1;

						if (uiID == nmmiCur.SafeFiles[indD].ID)
						{
							ret.Type = nmProjInfoElemType.ModelFileSafe;
							ret.Indexes = arrInds;
							return (ret);
						}
					}
				}
				// Task and parametric-task matches put the task index in slot 0, overwriting the
				// model index. The result then means [task, -1, -1] or, for a synthetic parameter,
				// [task, setting, -1].
				for (int indTask = 0; indTask < this.Tasks.Count; indTask++)
				{
					nmTaskInfo nmtiCur = this.Tasks[indTask];
					arrInds[0] = indTask;
					arrInds[1] = arrInds[2] = -1;

					if (uiID == nmtiCur.ID)
					{
						ret.Type = nmProjInfoElemType.Task;
						ret.Indexes = arrInds;
						return (ret);
					}

					// Tasks without synthetic parameters are skipped. A match stores the synthetic
					// parameter's position in slot 1.
					if (null != nmtiCur.SyntheticParams)
						for (int indSettings = 0; indSettings < nmtiCur.SyntheticParams.Count; indSettings++)
							if (uiID == nmtiCur.SyntheticParams.Item(indSettings).ID)
							{
								ret.Type = nmProjInfoElemType.TaskSyntheticParam;
								arrInds[1] = indSettings;
								ret.Indexes = arrInds;
								return (ret);
							}
				}
				for (int indTask = 0; indTask < ParamStudioTasks.Count; indTask++)
				{
					arrInds[0] = indTask;
					arrInds[1] = arrInds[2] = -1;

					if (uiID == ParamStudioTasks[indTask].ID)
					{
						ret.Type = nmProjInfoElemType.Parametric;
						ret.Indexes = arrInds;
						return (ret);
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Convert.ToUInt32 accepts numeric types and numeric strings. A null object converts to 0,
		/// and a non-numeric string throws FormatException.
		/// </summary>
		public nmProjInfoElemIndex IdToIndex(object objID)
		{
			return (IdToIndex(Convert.ToUInt32(objID)));
		}

		/// <summary>
		/// Inverse of IdToIndex: walks the index path down the project tree and reads the ID of the
		/// element it reaches. It returns 0 when the path fails CheckIndexArr or when a step along
		/// the way yields null.
		/// </summary>
		public uint IdFromIndex(nmProjInfoElemIndex nmpiiIndex)
		{
			// CheckIndexArr is expected to reject an index array whose length does not fit the
			// element type, so the direct indexing below relies on that validation.
			if (!CheckIndexArr(nmpiiIndex))
			{
				AddToLogAssert("Ошибка во входном параметре метода IdFromIndex! Несоответствие между количеством элементов массива индексов и типом элемента!");
				return 0;
			}

			uint ret = 0;
			nmModelInfo nmmiCur = null;
			nmDataFileInfo nmdfiCur = null;
			nmFileParamInfo nmfpi = null;
			nmTaskInfo nmtiCur = null;

			nmParametricTask nmptCur = null;
			switch (nmpiiIndex.Type)
			{
				case nmProjInfoElemType.Model:
					nmmiCur = this.Models[nmpiiIndex.Indexes[0]];
					if (nmmiCur == null)
						break;
					ret = nmmiCur.ID;
					break;

				case nmProjInfoElemType.ModelFileIn:
					nmmiCur = this.Models[nmpiiIndex.Indexes[0]];
					if (nmmiCur != null)
						nmdfiCur = nmmiCur.InFiles[nmpiiIndex.Indexes[1]];
					if (nmdfiCur == null)
						break;
					ret = nmdfiCur.ID;
					break;

				case nmProjInfoElemType.ModelFileOut:
					nmmiCur = this.Models[nmpiiIndex.Indexes[0]];
					if (nmmiCur != null)
						nmdfiCur = nmmiCur.OutFiles[nmpiiIndex.Indexes[1]];
					if (nmdfiCur == null)
						break;
					ret = nmdfiCur.ID;
					break;
				// For safe files, slot 1 indexes the model's SafeFiles array, not InFiles or
				// OutFiles.
				case nmProjInfoElemType.ModelFileSafe:
					nmmiCur = this.Models[nmpiiIndex.Indexes[0]];
					if (nmmiCur == null)
						break;

					nmModelSafeFileInfo nmfsi = nmmiCur.SafeFiles[nmpiiIndex.Indexes[1]];
					if (nmfsi == null)
						break;
					ret = nmfsi.ID;
					break;
				case nmProjInfoElemType.ModelFileInParam:
					nmmiCur = this.Models[nmpiiIndex.Indexes[0]];
					if (nmmiCur != null)
						nmdfiCur = nmmiCur.InFiles[nmpiiIndex.Indexes[1]];
					if (nmdfiCur != null)
						nmfpi = nmdfiCur.Params[nmpiiIndex.Indexes[2]];
					if (nmfpi == null)
						break;
					ret = nmfpi.ID;
					break;

				case nmProjInfoElemType.ModelFileOutParam:
					nmmiCur = this.Models[nmpiiIndex.Indexes[0]];
					if (nmmiCur != null)
						nmdfiCur = nmmiCur.OutFiles[nmpiiIndex.Indexes[1]];
					if (nmdfiCur != null)
						nmfpi = nmdfiCur.Params[nmpiiIndex.Indexes[2]];
					if (nmfpi == null)
						break;
					ret = nmfpi.ID;
					break;

				case nmProjInfoElemType.Task:
					nmtiCur = this.Tasks[nmpiiIndex.Indexes[0]];
					if (nmtiCur == null)
						break;
					ret = nmtiCur.ID;
					break;

				// Synthetic parameters are resolved through ElemFromIndex. The type test keeps a
				// result of any other kind from being cast.
				case nmProjInfoElemType.TaskSyntheticParam:
					object objTSP = this.ElemFromIndex(nmpiiIndex);
					if (objTSP == null || !(objTSP is nmSyntheticTaskParamInfo))
						break;

					ret = ((nmSyntheticTaskParamInfo)objTSP).ID;
					break;

				case nmProjInfoElemType.Parametric:
					nmptCur = this.ParamStudioTasks[nmpiiIndex.Indexes[0]];
					if (nmptCur == null)
						break;
					ret = nmptCur.ID;
					break;

				// Unknown and Proj silently yield 0, while types without a case, such as the
				// reference-point types, fall to default and are logged.
				case nmProjInfoElemType.Unknown:
					break;

				case nmProjInfoElemType.Proj:
					break;

				default:
					AddToLogAssert("Не реализовано для этого типа из перечисления nmProjInfoElemType!");
					break;
			}

			return (ret);
		}

		/// <summary>
		/// Runs the full IdToIndex search and discards the path, so it costs the same as an index
		/// lookup.
		/// </summary>
		public nmProjInfoElemType IdToElemType(uint uiID)
		{
			nmProjInfoElemIndex nmpiiElemInfo = IdToIndex(uiID);

			return nmpiiElemInfo.Type;
		}
		/// <summary>
		/// Resolves an ID given as text in three stages. A numeric string parses straight to its
		/// value, then the ID is looked up in _stringIDStorage by value, and finally the StringID
		/// of every synthetic task parameter is checked. Returns 0 when no stage matches.
		/// </summary>
		public uint IdFromString(string stringID)
		{
			uint ret;
			if (UInt32.TryParse(stringID, out ret))
			{
				return ret;
			}

			// Reverse lookup over the whole storage. Every key whose value equals the string is
			// collected, so duplicates can be detected.
			var keys = this._stringIDStorage
				.Where(r => r.Value == stringID)
				.Select(r => r.Key)
				.ToList()
			;

			// The storage should map one-to-one. If several keys share the string, an assertion is
			// logged and the first key is used.
			if (keys.Count > 0)
			{
				AddToLogAssertIf(
					$"IdToElemType. Найдено более одного элемента для stringID: \"{stringID}\" в списке _stringIDStorage. Должно быть один к одному.",
					keys.Count > 1
				);

				return keys[0];
			}

			foreach (nmTaskInfo t in this.Tasks)
			{
				if (t.SyntheticParams == null)
					continue;
				foreach (nmSyntheticTaskParamInfo p in t.SyntheticParams)
				{
					if (p.StringID == stringID)
					{
						return p.ID;
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Strings go through IdFromString first, so "42" and a string ID stored in
		/// _stringIDStorage both work. Any other object is converted numerically.
		/// </summary>
		public nmProjInfoElemType IdToElemType(object objID)
		{
			if (objID is string) objID = IdFromString((string)objID);
			return (IdToElemType(Convert.ToUInt32(objID)));
		}

		/// <summary>
		/// Same path walk as IdFromIndex but returns the element object itself, or null. Callers
		/// cast the result according to nmpiiIndex.Type.
		/// </summary>
		public object ElemFromIndex(nmProjInfoElemIndex nmpiiIndex)
		{
			if (!CheckIndexArr(nmpiiIndex))
			{
				AddToLogAssert("Ошибка во входном параметре метода ElemFromIndex! Несоответствие между количеством элементов массива индексов и типом элемента!");
				return null;
			}

			object ret = null;
			nmModelInfo nmmiCur = null;
			nmDataFileInfo nmdfiCur = null;
			nmTaskInfo nmtiCur = null;
			switch (nmpiiIndex.Type)
			{
				case nmProjInfoElemType.Model:
					ret = this.Models[nmpiiIndex.Indexes[0]];
					break;

				case nmProjInfoElemType.ModelFileIn:
					nmmiCur = this.Models[nmpiiIndex.Indexes[0]];
					if (nmmiCur == null)
						break;
					ret = nmmiCur.InFiles[nmpiiIndex.Indexes[1]];
					break;

				case nmProjInfoElemType.ModelFileOut:
					nmmiCur = this.Models[nmpiiIndex.Indexes[0]];
					if (nmmiCur == null)
						break;
					ret = nmmiCur.OutFiles[nmpiiIndex.Indexes[1]];
					break;
				case nmProjInfoElemType.ModelFileSafe:
					nmmiCur = this.Models[nmpiiIndex.Indexes[0]];
					if (nmmiCur == null)
						break;
					ret = nmmiCur.SafeFiles[nmpiiIndex.Indexes[1]];
					break;
				case nmProjInfoElemType.ModelFileInParam:
					nmmiCur = this.Models[nmpiiIndex.Indexes[0]];
					if (nmmiCur != null)
						nmdfiCur = nmmiCur.InFiles[nmpiiIndex.Indexes[1]];
					if (nmdfiCur == null)
						break;
					ret = nmdfiCur.Params[nmpiiIndex.Indexes[2]];
					break;

				case nmProjInfoElemType.ModelFileOutParam:
					nmmiCur = this.Models[nmpiiIndex.Indexes[0]];
					if (nmmiCur != null)
						nmdfiCur = nmmiCur.OutFiles[nmpiiIndex.Indexes[1]];
					if (nmdfiCur == null)
						break;
					ret = nmdfiCur.Params[nmpiiIndex.Indexes[2]];
					break;

				case nmProjInfoElemType.Task:
					ret = this.Tasks[nmpiiIndex.Indexes[0]];
					break;

				// Returns directly. Slot 1 holds the position inside the task's SyntheticParams,
				// as produced by IdToIndex.
				case nmProjInfoElemType.TaskSyntheticParam:
					nmtiCur = this.Tasks[nmpiiIndex.Indexes[0]];
					if (nmtiCur == null)
						break;
					return (nmtiCur.SyntheticParams.Item(nmpiiIndex.Indexes[1]));

				case nmProjInfoElemType.Parametric:
					ret = this.ParamStudioTasks[nmpiiIndex.Indexes[0]];
					break;

				case nmProjInfoElemType.Unknown:
					break;

				case nmProjInfoElemType.Proj:
					break;

				default:
					AddToLogAssert("Не реализовано для этого типа из перечисления nmProjInfoElemType!");
					break;
			}

			return ret;
		}

		/// <summary>
		/// Composition of the two lookups. An unknown ID reaches ElemFromIndex with the default
		/// index that IdToIndex returns.
		/// </summary>
		public object ElemFromID(uint uiID)
		{
			return ElemFromIndex(IdToIndex(uiID));
		}
		public object ElemFromID(object objID)
		{
			return ElemFromID(Convert.ToUInt32(objID));
		}
		/// <summary>
		/// Unlike ElemFromIndex, this tolerates a null index, a missing array or an out-of-range
		/// model index, and returns null instead of indexing.
		/// </summary>
		public nmModelInfo ModelFromIndex(nmProjInfoElemIndex nmpiiIndex)
		{
			// -1 stands for "no model index" and is handed to CheckBounds, which decides whether
			// it is usable.
			int indModel = (nmpiiIndex != null && nmpiiIndex.Indexes != null && nmpiiIndex.Indexes.Length > 0) ? nmpiiIndex.Indexes[0] : -1;

			if (!this.Models.CheckBounds(indModel))
				return null;

			return this.Models[indModel];
		}
		/// <summary>
		/// Resolves only file-level and parameter-level paths of input or output files to their
		/// data file. Slot 1 is read as the file index, and every other element type gives null.
		/// </summary>
		public nmDataFileInfo DataFileFromIndex(nmProjInfoElemIndex nmpiiIndex)
		{
			nmModelInfo nmmi = this.ModelFromIndex(nmpiiIndex);

			if (nmmi == null)
				return null;

			// A path of length one names only a model, so there is no file slot to read.
			if (nmpiiIndex.Indexes.Length < 2)
				return null;

			bool isIn;

			// Parameter types map to their owning file, so [m, f, p] of type ModelFileInParam
			// returns InFiles[f] of model m.
			switch (nmpiiIndex.Type)
			{
				case nmProjInfoElemType.ModelFileIn:
				case nmProjInfoElemType.ModelFileInParam:
					isIn = true;
					break;
				case nmProjInfoElemType.ModelFileOut:
				case nmProjInfoElemType.ModelFileOutParam:
					isIn = false;
					break;
				case nmProjInfoElemType.ModelFileInRefPoint:
					return null;
				default:
					return null;
			}

			int indFile = nmpiiIndex.Indexes[1];

			// The bounds check picks the collection matching the direction, so a file index valid
			// for InFiles is not accepted against OutFiles.
			if (isIn && !nmmi.InFiles.CheckBounds(indFile)
				 || !isIn && !nmmi.OutFiles.CheckBounds(indFile))
				return null;

			return isIn ? nmmi.InFiles[indFile] : nmmi.OutFiles[indFile];
		}
		/// <summary>
		/// True as soon as the project-level CalcProtocol or any task's CalcProtocol holds at least
		/// one point. A null project gives false.
		/// </summary>
		public static bool IsAnyPointPresentInProtocol(nmProjInfoCls nmProj)
		{
			if (nmProj == null)
				return false;

			if (nmProj.CalcProtocol.Count > 0)
				return true;

			for (int iTask = 0; iTask < nmProj.Tasks.Count; iTask++)
				if (nmProj.Tasks[iTask].CalcProtocol.Count > 0)
					return true;

			return false;
		}
		/// <summary>
		/// Очистка всех протоколов.
		/// </summary>
		public void ClearProtocols()
		{
			// Clears the crash information, the project protocol and its filter, the
			// parametric-study protocols of the project and of each parametric task with their
			// filter, and each task's calculation results. It then deletes the work safe files,
			// clears the statistics, the parametric-study point map and the temporary project
			// info, and finally flags the task collection for a full update.
			this.CrashInfoSettings.InfoList.Clear();

			this.CalcProtocol.Clear();
			// Filters are replaced by new instances rather than cleared, so any filter state tied
			// to the old points is dropped.
			this.CalcProtocolFilter = new nmFilter();

			this.ParamStudioProtocol.Clear();

			foreach (nmParametricTask nmptCur in this.ParamStudioTasks)
				nmptCur.ParamStudioProtocol.Clear();

			this.ParamStudioProtocolFilter = new nmFilter();

			foreach (nmTaskInfo nmtCur in this.Tasks)
				nmtCur.ClearCalcResults();

			nmModelSafeFileInfo.DeleteWorkSafeFiles();

			this.CalcStatistics.Clear();
			this._mapParametricStudyAllPoints.Clear();
			this.ProjTmpInfoClear();

			// Set last, after every result is gone.
			Tasks.bFullUpdate = true;
		}
		/// <summary>
		/// Возвращает имя модели, с ресурсами которой связан файл или параметр. 
		/// Если не найден, то возвращает nmParamNameConst.csNotSelected.
		/// </summary>
		/// <param name="id">
		/// Идентификатор.
		/// </param>
		/// <returns>Имя модели или nmParamNameConst.csNotSelected.</returns>
		public string GetSrcTransferModelName(uint id)
		{
			// IdToModel decides which model owns the ID. Its null result is shown as the "not
			// selected" constant.
			var nmmi = IdToModel(id);

			return nmmi == null ? nmParamNameConst.csNotSelected : nmmi.Name;
		}

		/// <summary>
		/// Возвращает имя модели, с ресурсами которой связан файл или параметр. 
		/// Если не найден, то возвращает nmParamNameConst.csNotSelected.
		/// </summary>
		/// <param name="f">
		/// Файл.
		/// </param>
		/// <returns>Имя модели или nmParamNameConst.csNotSelected.</returns>
		public string GetSrcTransferModelName(nmDataFileInfo f)
		{
			// A file bound to a transfer file is named after the model of its RefID (the source),
			// otherwise after the model owning the file's own ID.
			return GetSrcTransferModelName(f.nmdfiTransferFile != null ? f.RefID : f.ID);
		}

		/// <summary>
		/// Возвращает имя модели, с ресурсами которой связан файл или параметр. 
		/// Если не найден, то возвращает nmParamNameConst.csNotSelected.
		/// </summary>
		public string GetSrcTransferModelName(nmFileParamInfo nmfpi)
		{
			// Transfer parameters look up the model of the referenced source through RefID. Other
			// parameters use their own ID.
			return GetSrcTransferModelName(nmfpi.Type != nmFileParamType.Transfer ? nmfpi.ID : nmfpi.RefID);
		}

		/// <summary>
		/// Возвращает имя входного файла 
		/// </summary>
		public string FileGetName(nmDataFileInfo f)
		{
			// A file bound to a transfer source shows the source file's name, or the "not
			// selected" constant if that name is null. A plain file shows its own name.
			return f.nmdfiTransferFile != null ? f.nmdfiTransferFile.Name ?? nmParamNameConst.csNotSelected : f.Name;
		}

		/// <summary>
		/// Возвращает имя параметра. Не уникальное!
		/// </summary>
		public string ParamGetName(nmFileParamInfo nmfpi)
		{
			// Transfer parameters take the name of the referenced parameter via IdToFileParamName,
			// falling back to the "not selected" constant.
			return nmfpi.Type != nmFileParamType.Transfer ? nmfpi.Name : IdToFileParamName(nmfpi.RefID) ?? nmParamNameConst.csNotSelected;
		}
		/// <summary>
		/// Records, for every transfer parameter in the file, that model nmmi consumes the
		/// parameter's final source. The cache maps a source parameter ID to a dictionary of
		/// consuming model IDs and names.
		/// </summary>
		private void RebuildTransferTargetModelCacheByDataFile(nmModelInfo nmmi, nmDataFileInfo file)
		{
			foreach (nmFileParamInfo pin in file.Params)
			{
				if (pin.Type != nmFileParamType.Transfer)
				{
					continue;
				}

				// The chain is followed to its base source, so a value passed through several
				// models is attributed to the original parameter.
				var pointTo = getTransferBaseSource(pin);

				// Unresolved chains and parameters that resolve to themselves are not recorded.
				if (pointTo == null || pointTo.ID == pin.ID)
				{
					continue;
				}

				if (!_transfer_target_model_cache.TryGetValue(pointTo.ID, out var cachePointTo))
				{
					cachePointTo = new Dictionary<uint, string>();

					_transfer_target_model_cache.Add(pointTo.ID, cachePointTo);
				}

				// A model listed once per source even if several of its parameters read that
				// source.
				if (!cachePointTo.ContainsKey(nmmi.ID))
				{
					cachePointTo.Add(nmmi.ID, nmmi.Name);
				}
			}
		}

		/// <summary>
		/// Builds the list of consuming model names for a source parameter from the cache. Returns
		/// null if the parameter is not a cached source.
		/// </summary>
		private string GetNameForTransferSource(nmFileParamInfo nmfpi)
		{
			if (!_transfer_target_model_cache.TryGetValue(nmfpi.ID, out var list))
				return null;

			if (list.Count == 1)
			{
				return list.Values.First();
			}

			// Each name is prefixed with ", " and the first two characters are cut. For example,
			// models A and B give ", A, B", which becomes "A, B".
			var res = "";

			foreach (var n in list.Values)
			{
				res += ", " + n;
			}

			return res.Substring(2);
		}

		/// <summary>
		/// Rebuilds the source-to-consumer map from scratch by scanning every input and output file
		/// of every model.
		/// </summary>
		public void RebuildTransferTargetModelsCache()
		{
			// Cleared first so links removed since the last rebuild do not survive.
			_transfer_target_model_cache.Clear();

			foreach (nmModelInfo nmmi in Models)
			{
				foreach (nmDataFileInfo df in nmmi.InFiles)
				{
					RebuildTransferTargetModelCacheByDataFile(nmmi, df);
				}

				foreach (nmDataFileInfo df in nmmi.OutFiles)
				{
					RebuildTransferTargetModelCacheByDataFile(nmmi, df);
				}
			}
		}

		/// <summary>
		/// Возвращает отображаемое имя входного файла
		/// </summary>
		public string FileGetDisplayName(nmDataFileInfo f)
		{
			var name = f.Name;
			var src = f.nmdfiTransferFile;
			var sfx = "";

			if (src != null)
			{
				// The arrow or equals sign depends on what the transfer source is: an output file
				// of another model gives "←", anything else gives "=".
				var target = IdToElemType(src.RefID);
				var sfx_tpl = target == nmProjInfoElemType.ModelFileOut
					? "←"
					: "=";

				sfx = sfx_tpl + GetSrcTransferModelName(f);
			}

			// For example, input file "in.dat" fed from an output file of model "M1" shows as
			// "in.dat (←M1)". A file without a transfer source shows its bare name.
			return name + (string.IsNullOrEmpty(sfx) ? "" : $" ({sfx})");
		}

		/// <summary>
		/// Возвращает отображаемое имя параметра
		/// </summary>
		public string ParamGetDisplayName(nmFileParamInfo nmfpi, bool bIsTransferSource = false)
		{
			// Resolves the plain name and the base source of the transfer chain before choosing
			// the format.
			var name = ParamGetName(nmfpi);
			var basic_source = getTransferBaseSource(nmfpi);
			var sfx = "";

			// Transfer parameters are shown as own name, arrow, base source name and source model
			// in brackets, for example "p←q (M1)".
			if (nmfpi.Type == nmFileParamType.Transfer)
			{
				return nmfpi.Name + "←" + basic_source.Name + $" ({GetSrcTransferModelName(nmfpi)})";
			}

			// Marks a parameter that feeds others with the suffix " (→...)".
			if (bIsTransferSource)
			{
				sfx = "→...";
			}

			return name + (string.IsNullOrEmpty(sfx) ? "" : $" ({sfx})");
		}
		/// <summary>
		/// Возвращает имя параметра по его идентификатору.
		/// </summary>
		/// <param name="idParam">Идентификатор параметра</param>
		/// <param name="errorIsNotFound">Если параметр с таким идентификатором не будет найден и errorIsNotFound = true, метод generates Exception</param>
		/// <returns>Display name</returns>
		public string ParamGetDisplayName(uint idParam, bool errorIsNotFound = true)
		{
			// IdToFileParam resolves the ID. When it fails, the errorIsNotFound flag chooses
			// between throwing and returning null.
			var nmfpi = IdToFileParam(idParam);

			if (nmfpi == null)
			{
				if (errorIsNotFound)
					throw new Exception($"File parameter not found by id = {idParam}");

				return null;
			}

			return ParamGetDisplayName(nmfpi);
		}
		/// <summary>
		/// Возвращает true, если выходной файл на модели-источнике с идентификатором ID существует
		/// </summary>
		/// <param name="ID">Идентификатор источника трансфера (файла)</param>
		/// <param name="models">Набор моделей для отслеживания трансфера</param>
		/// <returns>Возвращает true, если выходной файл на модели-источнике с идентификатором ID существует</returns>
		public static bool TransferSourceFileExistsInModels(uint ID, nmModelInfoCln models)
		{
			// Only output files are searched, so an ID of an input file is never found here.
			foreach (nmModelInfo nmmi in models)
				foreach (nmDataFileInfo nmdfi in nmmi.OutFiles)
					if (nmdfi.ID == ID)
						return true;

			return false;
		}
		/// <summary>
		/// Возвращает параметр из входного или выходного файла на одной из моделей, которая включает
		/// в себя входной или выходной файл параметра трансфера и имеет идентификатор uiID.
		/// </summary>
		/// <param name="uiID">uiID</param>
		/// <param name="clnModels">Набор моделей-источников трансфера</param>
		/// <param name="bIn">bIn</param>
		/// <param name="bOut">bOut</param>
		/// <returns>Параметр из входного или выходного файла</returns>
		public static nmFileParamInfo TransferRefIdFindInModels(uint uiID, nmModelInfoCln clnModels, bool bIn, bool bOut)
		{
			// With both flags off there is nothing to search.
			if (!bIn && !bOut)
				return null;

			// Per model, input files are searched before output files, and the first parameter
			// with the ID is returned.
			foreach (nmModelInfo nmmiCur in clnModels)
			{
				if (bIn)
					foreach (nmDataFileInfo nmdfiCur in nmmiCur.InFiles)
						foreach (nmFileParamInfo nmfpCur in nmdfiCur.Params)
							if (uiID == nmfpCur.ID)
								return nmfpCur;

				if (bOut)
					foreach (nmDataFileInfo nmdfiCur in nmmiCur.OutFiles)
						foreach (nmFileParamInfo nmfpCur in nmdfiCur.Params)
							if (uiID == nmfpCur.ID)
								return nmfpCur;
			}

			return null;
		}
		/// <summary>
		/// Возвращает true, если параметр с идентификатором uiID включен во входной или выходной
		/// файл одной из моделей в наборе источников трансфера.
		/// </summary>
		/// <param name="clnModels">Набор моделей-источников трансфера</param>
		/// <param name="bIn">Флаг - проверить входные файлы</param>
		/// <param name="bOut">Флаг - проверить выходные файлы</param>
		/// <returns>Если параметр с идентификатором uiID включен во входной или выходной файл одной 
		/// из моделей в наборе источников трансфера - возвращает true</returns>
		public static bool TransferRefIdExistsInModels(uint uiID, nmModelInfoCln clnModels, bool bIn, bool bOut)
		{
			return TransferRefIdFindInModels(uiID, clnModels, bIn, bOut) != null;
		}
		/// <summary>
		/// Возвращает набор моделей, на котором можно запустить расчет с учетом использования трансфера.
		/// </summary>
		/// <param name="nmpiProj">Проект</param>
		/// <param name="clnModelsPre">Набор предыдущих по порядку запуска моделей. Сначала передается null. Затем в методе новый набор подставляется в этот параметр.</param>
		/// <returns>Набор моделей, на котором можно запустить расчет с учетом использования трансфера.</returns>
		public static nmModelInfoCln NextModelLevelCln(nmProjInfoCls nmpiProj, nmModelInfoCln clnModelsPre)
		{
			// Computes the next run level. The caller passes null (or an empty set) first and then
			// the previously returned set. The result holds the models whose transfer inputs can
			// all be satisfied. Loop models and their members are moved to the front.
			if (nmpiProj == null)
				return null;
			nmModelInfoCln clnModels = new nmModelInfoCln();
			if (clnModelsPre == null)
				clnModelsPre = new nmModelInfoCln();

			// First level: a model qualifies unless one of its input files is bound to an output
			// file, or a transfer parameter (in the bound file or in the file itself) resolves to
			// a source that is not an input parameter.
			if (clnModelsPre.Count == 0)
			{
				// первый раз. набираем модели, у которых нет либо входных файлов с трансфером, либо 
				// они относятся к выходному файлу либо все параметры с трансфером относятся к входному
				// файлу, ссылку для которых уже добавили ранее.
				foreach (nmModelInfo nmmiCur in nmpiProj.Models)
				{
					bool bAdd = true;
					foreach (nmDataFileInfo nmdfiCur in nmmiCur.InFiles)
					{
						if (nmdfiCur.nmdfiTransferFile != null)
						{
							// Whole-file transfer from another model's output means the producer
							// must run first.
							if (nmpiProj.IdToElemType(nmdfiCur.nmdfiTransferFile.ID) == nmProjInfoElemType.ModelFileOut)
							{
								bAdd = false;
								break;
							}
							// Transfer parameters inside the bound source file are checked too.
							// Only sources of type In are available before anything has run.
							foreach (nmFileParamInfo nmfpCur in nmdfiCur.nmdfiTransferFile.Params)
							{
								if (nmFileParamType.Transfer == nmfpCur.Type)
								{
									nmFileParamInfo nmfpiFile = nmpiProj.getTransferSource(nmfpCur.RefID);
									if (nmfpiFile.Type != nmFileParamType.In)
									{
										bAdd = false;
										break;
									}
								}
							}
						}
						foreach (nmFileParamInfo nmfpCur in nmdfiCur.Params)
						{
							if (nmFileParamType.Transfer == nmfpCur.Type)
							{
								nmFileParamInfo nmfpiFile = nmpiProj.getTransferSource(nmfpCur.RefID);
								if (nmfpiFile.Type != nmFileParamType.In)
								{
									bAdd = false;
									break;
								}
							}
						}
						if (!bAdd)
							break;
					}
					// Models with no input files, or with no transfer links at all, pass every
					// check and join the first level.
					if (bAdd)
						clnModels.Add(nmmiCur);
				}
			}
			else
			{
				// Later levels: collect every project model not in the passed set, keyed by ID.
				// Dictionary.Add throws if two such models share an ID.
				Dictionary<uint, nmModelInfo> clnModelsResidual = new Dictionary<uint, nmModelInfo>();
				// усложнили: нужно вернуть те модели, у которых есть входные файлы, которые указывают на
				// входные файлы из предыдущего набора. 
				// также должны быть модели с входным файлом, который входит в выходной файл предыдущего 
				// набора или выходные параметры этого файла должны быть в наборе выходных параметров
				// из предыдущего набора.
				// проходим по всем моделям
				foreach (nmModelInfo nmmiCur in nmpiProj.Models)
				{
					// модель которую ищем не вошла в предыдущий набор
					if (clnModelsPre.IndexOf(nmmiCur) < 0)
					{
						clnModelsResidual.Add(nmmiCur.ID, nmmiCur);
					}
				}
				foreach (KeyValuePair<uint, nmModelInfo> nmmiCur in clnModelsResidual)
				{
					nmModelInfo nmmiCurModel = nmmiCur.Value;
					bool bIsDependOnPreviousLevel = false;
					// модель, которая является циклом и включает в себя модели из незавершенного набора?
					if (nmmiCurModel.isLoop)
					{ 
						// A loop model is deferred while any of its member models is still among
						// the remaining ones.
						foreach (uint uiModel in nmmiCurModel.LoopModels)
							if (clnModelsResidual.ContainsKey(uiModel))
							{
								bIsDependOnPreviousLevel = true;
								break;
							}
						if (bIsDependOnPreviousLevel)
							continue;
					}
					// True when the current model is a member of a loop model that has not yet
					// been placed.
					bool bIsLoopContainsResidual = false;
					// модель, лежащая внутри цикла из незавершенного набора?
					foreach (KeyValuePair<uint, nmModelInfo> nmmiCur1 in clnModelsResidual)
						if (nmmiCur1.Value.isLoop && nmmiCur1.Value.LoopModels.Contains(nmmiCurModel.ID))
						{
							bIsLoopContainsResidual = true;
							break;
						}

					// исключаем модели, которые лежат внутри циклов из оставщихся в незавершенном наборе
					// обычных моделей (не зацикленных)
					if (!bIsLoopContainsResidual && !nmmiCurModel.isLoop)
					{
						// A plain model outside any pending loop is deferred if one of its input
						// files, or a transfer parameter of a file without a bound source, comes
						// from a model inside a pending loop.
						foreach (KeyValuePair<uint, nmModelInfo> nmmiCur1 in clnModelsResidual)
							if (nmmiCur1.Value.isLoop)
							{
								nmModelInfo nmmiCurLoop = nmmiCur1.Value;
								foreach (nmDataFileInfo nmdfiCur in nmmiCurModel.InFiles)
								{
									if (nmdfiCur.nmdfiTransferFile != null)
									{
										if (nmmiCurLoop.LoopModels.Contains(nmpiProj.IdToModel(nmdfiCur.nmdfiTransferFile.ID).ID))
										{
											bIsDependOnPreviousLevel = true;
											break;
										}
									}
									else
									{
										foreach (nmFileParamInfo nmfpCur in nmdfiCur.Params)
											if (nmfpCur.Type == nmFileParamType.Transfer && nmmiCurLoop.LoopModels.Contains(nmpiProj.IdToModel(nmfpCur.RefID).ID))
											{
												bIsDependOnPreviousLevel = true;
												break;
											}
									}
									if (bIsDependOnPreviousLevel)
										break;
								}
								if (bIsDependOnPreviousLevel)
									break;
							}
						if (bIsDependOnPreviousLevel)
							continue;
					}

					// bIsResidualModelFilesExists becomes true once some transfer source has not
					// been produced by the passed set. bNoOut records that the model uses a
					// transfer at all.
					bool bIsResidualModelFilesExists = false;
					// в модели есть входные файлы и трансфер, который не был завершен?
					bool bNoOut = false;
					for (int i = 0; i < nmmiCurModel.InFiles.Count && !bIsResidualModelFilesExists; i++)
					{
						nmDataFileInfo nmdfiCur = nmmiCurModel.InFiles[i];
						if (nmdfiCur.nmdfiTransferFile != null)
						{
							bNoOut = true;
							if (nmpiProj.IdToElemType(nmdfiCur.nmdfiTransferFile.ID) == nmProjInfoElemType.ModelFileOut)
							{
								// A bound output file is satisfied only if some model in the
								// passed set owns that output file.
								if (!TransferSourceFileExistsInModels(nmdfiCur.nmdfiTransferFile.ID, clnModelsPre))
									bIsResidualModelFilesExists = true;
							}
							else
							{
								for (int iParam = 0; iParam < nmdfiCur.nmdfiTransferFile.Params.Count && !bIsResidualModelFilesExists; iParam++)
								{
									nmFileParamInfo nmfpCur = nmdfiCur.nmdfiTransferFile.Params[iParam];
									if (nmFileParamType.Transfer == nmfpCur.Type)
									{
										bNoOut = true;
										nmFileParamInfo nmfpiCur = nmpiProj.getTransferSource(nmfpCur.RefID);
										// A non-In source must appear in the passed set. Output
										// sources are searched in the models' output files, and
										// other types in their input files.
										if (nmfpiCur.Type != nmFileParamType.In && !TransferRefIdExistsInModels(nmfpiCur.ID, clnModelsPre, nmFileParamType.Out != nmfpiCur.Type, nmFileParamType.Out == nmfpiCur.Type))
										{
											bIsResidualModelFilesExists = true;
											break;
										}
									}
								}
							}
						}
						for (int iParam = 0; iParam < nmdfiCur.Params.Count && !bIsResidualModelFilesExists; iParam++)
						{
							nmFileParamInfo nmfpCur = nmmiCurModel.InFiles[i].Params[iParam];
							if (nmFileParamType.Transfer == nmfpCur.Type)
							{
								bNoOut = true;
								nmFileParamInfo nmfpiCur = nmpiProj.getTransferSource(nmfpCur.RefID);
								if (nmfpiCur.Type != nmFileParamType.In && !TransferRefIdExistsInModels(nmfpiCur.ID, clnModelsPre, nmFileParamType.Out != nmfpiCur.Type, nmFileParamType.Out == nmfpiCur.Type))
								{
									bIsResidualModelFilesExists = true;
									break;
								}
							}
						}
					}
					// At later levels a model is added only if it uses at least one transfer and
					// every one of its sources is satisfied. Models without transfers are placed
					// at the first level.
					if (bNoOut)
						if (!bIsResidualModelFilesExists)
							clnModels.Add(nmmiCurModel);
				}
			}

			// переносим модели, входящие в циклы, в начало
			for (int iModel = 0; iModel < clnModels.Count; iModel++)
			{
				// Each model that belongs to any loop is moved to position 0.
				foreach (nmModelInfo nmmiCur in nmpiProj.Models)
					if (nmmiCur.isLoop && nmmiCur.LoopModels.Contains(clnModels[iModel].ID))
						clnModels.Move(clnModels[iModel], 0);
			}
			// переносим циклические модели в начало
			for (int iModel = 0; iModel < clnModels.Count; iModel++)
			{
				// A second pass moves loop models themselves to position 0, after their members
				// have been moved.
				if (clnModels[iModel].isLoop)
					clnModels.Move(clnModels[iModel], 0);
			}
			return clnModels;
		}

		/// <summary>
		/// Возвращает параметр входного или выходного файла, на который указывает параметр трансфера модели,
		/// с идентификатором ID
		/// </summary>
		public nmFileParamInfo getTransferSource(uint refId)
		{
			// The explicit cast throws InvalidCastException if refId resolves to an element that
			// is not a file parameter. A lookup that finds nothing passes null through.
			return (nmFileParamInfo)this.ElemFromID(refId);
		}
        
		/// <summary>
		/// Возвращает окончательный источник трансфера, если параметр p был получен последовательно
		/// через несколько моделей трансфера.
		/// </summary>
		/// <param name="p">Параметр</param>
		/// <returns>Окончательный источник трансфера, если параметр p был получен последовательно
		/// через несколько моделей трансфера.</returns>
		public nmFileParamInfo getTransferBaseSource(nmFileParamInfo p)
		{
			// Non-transfer parameters are their own base source.
			if (p.Type != nmFileParamType.Transfer)
				return p;

			uint refId = p.RefID;

			// A RefID of 0 is treated as "no source", and the parameter itself is returned.
			if (refId == 0)
				return p;

			nmFileParamInfo res;
			// Follows RefID links until a non-transfer parameter is reached. For example,
			// A(Transfer→B), B(Transfer→C), C(In) returns C. Returns null if any link does not
			// resolve.
			while (true) {
				res = this.getTransferSource(refId);
				if (res == null)
					return null;
				if (res.Type != nmFileParamType.Transfer)
					break;

				refId = res.RefID;
			}

			return res;
		}
		/// <summary>
		/// Синхронизация всех протоколов проекта для вывода на экран TablePresenter.
		/// </summary>
		public void SynchronizeProtocol()
		{
			// Builds a merged protocol in a fixed order: the project's model-level points, then
			// the fully calculated points of each parametric task, then each task's own protocol.
			// The merged protocol replaces CalcProtocol at the end.
			nmCalcProtocolPointCln nmCalcProtocol = new nmCalcProtocolPointCln();
			for (int i = this.CalcProtocol.Count, j = 0; j < i; j++)
			{
				nmCalcProtocolPoint nmCalcPoint = this.CalcProtocol[j];
				// Points with a nonzero TaskRefID are dropped here, because the task protocols are
				// re-added below from their source collections.
				if (nmCalcPoint.TaskRefID == 0)
					// только модели, а не задачи
					nmCalcProtocol.Add(nmCalcPoint);
				// новые точки добавляем в конец. Соблюдается порядок расчета.
			}
			this.CalcProtocol = null;
			foreach (nmParametricTask nmptTask in this.ParamStudioTasks)
			{
				int indCall = 0;
				foreach (nmProtocolPoint nmProtocolPoint in nmptTask.ParamStudioProtocol)
				{
					// Short-circuit: IsFullCalculatedPointUpdate is called only for points not
					// already flagged as fully calculated.
					if (nmProtocolPoint.bFullCalculatedPoint || nmProtocolPoint.IsFullCalculatedPointUpdate())
					{
						// начинаем отсчет вызовов
						nmCalcProtocolPoint nmpProtPoint = new nmCalcProtocolPoint();
						nmpProtPoint.Protocol = nmProtocolPoint;
						nmpProtPoint.TaskRefID = nmptTask.ID;
						nmpProtPoint.IterationIndex = 1;
						// Call indexes restart at 1 for each parametric task and count its fully
						// calculated points, so a task with three such points gets 1, 2 and 3.
						nmpProtPoint.CallIndex = ++indCall;
						nmCalcProtocol.Add(nmpProtPoint);
					}
				}
			}
			foreach (nmTaskInfo nmTask in this.Tasks)
			{
				nmCalcProtocol.AddRange(nmTask.CalcProtocol);
			}
			// Every point in the merged protocol, including those taken from the tasks, is flagged
			// as fully calculated.
			foreach (nmCalcProtocolPoint nmcp in nmCalcProtocol){
				nmcp.Protocol.bFullCalculatedPoint = true;
			}
			this.CalcProtocol = nmCalcProtocol;
		}
		/// <summary>
		/// Collects the models that nmi reads transfers from, directly and recursively upstream,
		/// either through whole bound files or through transfer parameters.
		/// </summary>
		public nmModelInfoCln GetModelListWithTransferLinks(nmModelInfo nmi)
		{
			nmModelInfoCln ret = new nmModelInfoCln();
			// The outermost call creates the visited set and owns it. Nested calls find it
			// non-null and share it, and the finally block resets it only for the owner.
			bool bVisitedOwner = _transferLinksVisited == null;
			if (bVisitedOwner)
				_transferLinksVisited = new HashSet<uint>();
			try
			{
				// A model already visited in this traversal yields an empty list, which stops
				// cycles between models.
				if (!_transferLinksVisited.Add(nmi.ID))
					return ret;
				foreach (nmDataFileInfo nmdfi in nmi.InFiles)
				{
					if (nmdfi.nmdfiTransferFile != null)
					{
						// The source model is added once per list, and recursion continues unless
						// the source is nmi itself.
						nmModelInfo nmmi = DataFileInfoToModelInfo(nmdfi.nmdfiTransferFile);
						if (-1 == ret.IndexOf(nmmi))
						{
							ret.Add(nmmi);
							if (nmmi.ID != nmi.ID)
							{
								nmModelInfoCln clnModels = GetModelListWithTransferLinks(nmmi);
								if (clnModels.Count > 0)
									ret.AddRange(clnModels);
							}
						}
					}
					else
						foreach (nmFileParamInfo nmfpi in nmdfi.Params)
						{
							if (nmfpi.Type == nmFileParamType.Transfer)
							{
								nmModelInfo nmmiFrom = null;
								nmDataFileInfo nmdfiFrom = null;
								// Resolves the source parameter's owning model and file through
								// the out parameters. Only the model is used.
								IdToFileParam(nmfpi.RefID, out nmmiFrom, out nmdfiFrom);
								if (-1 == ret.IndexOf(nmmiFrom))
								{
									ret.Add(nmmiFrom);
									if (nmmiFrom.ID != nmi.ID)
									{
										nmModelInfoCln clnModels = GetModelListWithTransferLinks(nmmiFrom);
										if (clnModels.Count > 0)
											ret.AddRange(clnModels);
									}
								}
							}
						}
				}
			}
			catch (Exception e) { AddToLog("GetModelListWithTransferLinks", e, true); }
			finally
			{
				// Runs even after an exception is logged, so the next top-level call starts with a
				// fresh set.
				if (bVisitedOwner)
					_transferLinksVisited = null;
			}
			return ret;
		}

		/// <summary>
		/// Excluded from serialization because it exists only during a
		/// GetModelListWithTransferLinks traversal and is null otherwise.
		/// </summary>
		[NonSerialized]
		private HashSet<uint> _transferLinksVisited;

		/// <summary>
		/// Проверка корректности имени, новый введен или нет, если нет, то выводим сообщение.
		/// </summary>
		protected static bool CheckNewParamName(nmDataFileInfoCln clnFiles, string sNameNew, nmFileParamType nmfptType, uint uiID)
		{
			// Transfer parameters take their name from the source, so they never clash.
			if (nmFileParamType.Transfer == nmfptType)
				return true;
			// Names are compared case-insensitively by upper-casing both sides. The parameter with
			// the given uiID is skipped, so keeping an unchanged name is allowed.
			string sNameUp = sNameNew.ToUpper();
			foreach (nmDataFileInfo nmdfiCur in clnFiles)
				foreach (nmFileParamInfo nmmfpCur in nmdfiCur.Params)
					if (uiID != nmmfpCur.ID && nmFileParamType.Transfer != nmmfpCur.Type && sNameUp.Equals(nmmfpCur.Name.ToUpper()))
						return false;
			return true;
		}

		/// <summary>
		/// Проверка корректности имени, новый введен или нет, если нет, то выводим сообщение.
		/// </summary>
		/// <param name="sNameNew">sNameNew</param>
		/// <param name="nmfptType">nmfptType</param>
		/// <param name="uiID">uiID</param>
		/// <returns>
		/// Результат проверки: NotExists, если такого параметра нет, иначе - где найден параметр с таким именем или Error
		/// </returns>
		public CheckNewParamNameResult CheckNewParamName(string sNameNew, nmFileParamType nmfptType, uint uiID)
		{
			// Returns the first clash found: input parameters, then output parameters, model by
			// model. Synthetic task parameters are checked inside the model loop.
			if (nmFileParamType.Transfer == nmfptType)
				return CheckNewParamNameResult.NotExists;
			// An empty or null name is rejected before any search.
			if (sNameNew == null || sNameNew.Length == 0)
				return CheckNewParamNameResult.Error;
			foreach (nmModelInfo nmmi in Models)
			{
				if (!CheckNewParamName(nmmi.InFiles, sNameNew, nmfptType, uiID))
					return CheckNewParamNameResult.InParam;
				if (!CheckNewParamName(nmmi.OutFiles, sNameNew, nmfptType, uiID))
					return CheckNewParamNameResult.OutParam;
				// Synthetic parameter names are compared case-insensitively and without skipping
				// uiID.
				foreach (nmTaskInfo nmti in Tasks)
				{
					foreach (nmSyntheticTaskParamInfo nmsi in nmti.SyntheticParams)
					{
						if (nmsi.Name.ToUpper().Equals(sNameNew.ToUpper()))
							return CheckNewParamNameResult.SynParam;
					}
				}
			}
			return CheckNewParamNameResult.NotExists;
		}

		public bool CheckNewParamName(Control wndOwner, nmFileParamInfo nmfpi)
		{
			// Forwards the parameter's name, type and ID to the overload that takes an owner
			// control.
			return CheckNewParamName(wndOwner, nmfpi.Name, nmfpi.Type, nmfpi.ID);
		}
	}
}
