/*
 * Converts an SDS file into a project and writes that project as a binary-serialized .opm file
 * next to the source. Convert loads the tree with repeated names grouped into arrays, then fills
 * one model per Model node, each with its input and output files and their parameters. It then
 * creates and selects a task, synchronizes it with the models and applies predefined input values.
 * Finally it marks the independent, constraint and objective parameters, looking each one up by
 * name. Hashtables keyed by lower-cased names keep model, file and parameter names unique, and
 * they let an input that names a not-yet-filled source reserve an ID that the source takes when it
 * is filled.
 */
using System;
using System.Collections;   // For ArrayList
using nmProjInfo;
using nmShared;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Diagnostics.CodeAnalysis;

namespace welbeVia
{
	public class lornetroSdsLoader
	{

		/// <summary>
		/// Convert replaces this with a new project; every Fill method writes into the current one.
		/// </summary>
		private nmProjInfoCls _proj = new nmProjInfoCls();
		private SDS.SdsData _data = new SDS.SdsData();
		
		/// <summary>
		/// Model names in lower case, mapped to their model objects; used for uniqueness checks.
		/// </summary>
		private Hashtable _hashModelNames = new Hashtable();
		/// <summary>
		/// File names in lower case, mapped to their file objects.
		/// </summary>
		private Hashtable _hashFileNames = new Hashtable();
		/// <summary>
		/// Parameter names in lower case, mapped to their nmFileParamInfo objects; FillFileParams
		/// reads back the stored object to get a source parameter's ID.
		/// </summary>
		private Hashtable _hashParamNames = new Hashtable();
		/// <summary>
		/// Lower-cased source names that an input referred to before the source was filled, mapped
		/// to the uint ID reserved for that source.
		/// </summary>
		private Hashtable _hashParamTransferSourceNames = new Hashtable();

		#region Конверитрование из SDS в OPM

		// Устанавливает имя типа Name0, Name1, Name2 ...
		private static string BuildName(string prefix, int index)
		{
			// For example, ("Param", 3) gives "Param3".
			return (prefix + index.ToString());
		}
		private static string CreateUniqueName(Hashtable hashTable, string prefix)
		{
			// Numbering starts at 1, and taken names are checked in lower case; if "param1" and
			// "param2" exist, the result is "Param3".
			int i = 1;
			string s = BuildName(prefix, i);
			while (hashTable.ContainsKey(s.ToLower()))
				s = BuildName(prefix, ++i);
			return s;
		}
		private static string AddObjectByUniqueName(Hashtable hashTable, string name, SDS.SdsData data, object obj, string nameTemplateForEmpty)
		{
			// The type word in error messages comes from the node's own name, or from its parent's
			// name when the node has none.
			string sdsDataTypeName = data.Name != null ? data.Name : data.Parent.Name;
			// An empty name is replaced by a generated one when a template is given; otherwise the
			// call throws. A given name that already exists, ignoring case, always throws.
			if (name == null || name.Length == 0)
			{
				// Имя не задано или задано неверно
				if (nameTemplateForEmpty != null && nameTemplateForEmpty.Length > 0)
					// Создание уникального имени
					name = CreateUniqueName(hashTable, nameTemplateForEmpty);
				else
					throw new Exception(
						string.Format("The {0} name not found or is empty. File: \"{0}\", path: \"\", parameter number: {1}. Line: {2}.", 
							sdsDataTypeName.ToLower(), name, data.LineStart));
			}
			// Проверка на уникальность
			else if (hashTable.ContainsKey(name.ToLower()))
				throw new Exception(
					string.Format("The {0} name \"{1}\" already exists. Set unique {0} name or skip it (then unique name will be created by default). Line: {1}", 
						sdsDataTypeName.ToLower(),
						name, 
						data.LineStart));

			// Добавление в хэширующую таблицу имя модели
			hashTable.Add(name.ToLower(), obj);
			return name;
		}
		/// <summary>
		/// Adds one parameter and a reference point that share its name, with a fixed format of
		/// length 30 and precision 15. It returns that parameter's template line, for example "x =
		/// 0" when InitialValue is empty.
		/// </summary>
		private string FillFileParams(nmDataFileInfo file, SDS.SdsData dataFileParam, bool isInputFile)
		{
			// Создание параметра файла
			nmFileParamInfo fileParam = file.Params.AddNew();
			string strName = AddObjectByUniqueName(_hashParamNames, dataFileParam.GetItemValueString("Name", ""), dataFileParam, fileParam, "Param");
			nmRefPoint refPoint = file.RefPoints.AddNew();
			refPoint.Name = strName;
			refPoint.ID = _proj.IdNew();
			refPoint.Index = 0;
			fileParam.Description = dataFileParam.GetItemValueString("Description", "");
			fileParam.FieldNumber = 1;
			fileParam.Format.Length = 30;
			fileParam.Format.Precision = 15;
			// The comparison is case-sensitive, so "integer" or any other text produces a Double
			// format.
			fileParam.Format.FormatType = 
				string.Compare("Integer", dataFileParam.GetItemValueString("Type", "Integer")) == 0 ? 
				nmFileParamFormatType.Integer : nmFileParamFormatType.Double;
			fileParam.LineNumber = -1;
			fileParam.Name = strName;
			fileParam.PosType = nmFileParamPosType.Zero;
			fileParam.PredefinedValue = dataFileParam.GetItemValueString("InitialValue", "");
			string strNameToLower = strName.ToLower();
			// Inputs become transfer targets when TransferSourceName is given and plain InFile
			// parameters otherwise; outputs are always OutFile.
			if (isInputFile)
			{
				// Построение внешней связи параметра с другими моделями
				string strName2 = dataFileParam.GetItemValueString("TransferSourceName", "");
				if (strName2.Length > 0)
				{
					string strName2ToLower = strName2.ToLower();
					// Ситуация, когде источник не определён (строка в хэширующей таблице не найдена)
					if (!_hashParamNames.ContainsKey(strName2ToLower))
					{
						// Запоминать нужно в ДВУХ хэширующих таблицах
						// 1. Исходное имя - выдуманный ID. Этот ID необходимо запомнить,
						//    что вставить его позже в параметр источник для сохранения 
						//    целостности проекта
						// Inputs that refer to the same source before it is defined share one ID.
						if (_hashParamTransferSourceNames.ContainsKey(strName2ToLower))
							fileParam.RefID = (uint)_hashParamTransferSourceNames[strName2ToLower];
						else
						{
							fileParam.RefID = _proj.IdNew();
							_hashParamTransferSourceNames.Add(strName2ToLower, fileParam.RefID);
						}
					}
					else
					{
						// 1. Получение ID исходного параметра по его имени
						//    (присходит только после формирования файла и записи параметров)
						fileParam.RefID = ((nmFileParamInfo)_hashParamNames[strName2ToLower]).ID;
					}
					// A transfer input loses its parameter name, though its reference point keeps
					// it.
					fileParam.Name = "";
					fileParam.Type = nmFileParamType.OutParamInDataFile;	// Инициализация подставляемого параметра из другого файла
				}
				else
					fileParam.Type = nmFileParamType.InFile;				// Зависимые параметры, которые необходимо подставлять для текущего запуска
			}
			else
				fileParam.Type = nmFileParamType.OutFile;	// Независимые параметры, которы необходимо искать в выходном файле

			// 2. Запись ID в параметр. Если не существует хэш-значения,
			//    значит необходимо генрерировать ID
			if (_hashParamTransferSourceNames.ContainsKey(strNameToLower))
				fileParam.ID = (uint)_hashParamTransferSourceNames[strNameToLower];
			else
				fileParam.ID = _proj.IdNew();

			fileParam.RefPointID = refPoint.ID;
			fileParam.Separator = "= \t";

			return refPoint.Name + " = " 
				+ (fileParam.PredefinedValue.Length > 0 ? 
					fileParam.PredefinedValue : "0");
		}
		/// <summary>
		/// Adds one input or output file to the model; Destination and a Parameter child are both
		/// required.
		/// </summary>
		private void FillFile(nmModelInfo model, SDS.SdsData dataFile, bool isInputFile)
		{
			nmDataFileInfo file = isInputFile ? model.InFiles.AddNew() : model.OutFiles.AddNew();
			file.ID = _proj.IdNew();
			// Название файла задаётся сразу
			string strLocalPath = dataFile.GetItemValueString("Destination", "");
			if (strLocalPath.Length == 0)
				throw new Exception(string.Format("Local path is not found for the file (model \"{0}\", file \"{1}\"). Line: {2}", 
					model.Name, dataFile.Name, dataFile.LineStart));
			file.LocalPath = strLocalPath;
			// A missing Name gives "DataFile1", "DataFile2" and so on, unique across all models.
			file.Name = AddObjectByUniqueName(_hashFileNames, dataFile.GetItemValueString("Name", ""), dataFile, file, "DataFile");

			// Заполнение шаблона файла содержимым
			SDS.SdsData dataFileParam = dataFile.GetItem("Parameter");
			if (dataFileParam == null)
				throw new Exception(string.Format("The parameter structure is not found for the file (model \"{0}\", file \"{1}\"). Line: {2}", 
					model.Name, dataFile.Name, dataFile.LineStart));
			
			// Each array element adds one template line ending in CRLF; a single parameter gives
			// one line with no line ending.
			if (dataFileParam.IsArray)
			{
				System.Text.StringBuilder builder = new System.Text.StringBuilder();
				foreach (SDS.SdsData sds in dataFileParam.Items)
					builder.Append(FillFileParams(file, sds, isInputFile) + "\r\n");
				file.FileTempate = builder.ToString();
			}
			else
				file.FileTempate = FillFileParams(file, dataFileParam, isInputFile);
		}
		/// <summary>
		/// The InputFile or OutputFile node is required; an array of them adds one file per
		/// element.
		/// </summary>
		private void FillFiles(nmModelInfo model, SDS.SdsData dataModel, bool isInputFile)
		{
			string strFileStructureName = isInputFile ? "InputFile" : "OutputFile";
			SDS.SdsData dataFile = dataModel.GetItem(strFileStructureName);
			if (dataFile == null)
				throw new Exception(string.Format("The {0} structure is not found for the file (model \"{1}\"). Line: {2}", strFileStructureName, dataModel.Name, dataModel.LineStart));
			if (dataFile.IsArray)
			{
				foreach (SDS.SdsData data in dataFile.Items)
					FillFile(model, data, isInputFile);
			}
			else
				FillFile(model, dataFile, isInputFile);
		}
		private void FillModel(SDS.SdsData dataModel)
		{
			nmModelInfo model = _proj.Models.AddNew();
			// TimeLimit is in seconds; -1 means it was absent, and then the duration fields are
			// left untouched.
			int intTimeLimit = dataModel.GetItemValueInt("TimeLimit", -1);
			
			if (-1 != intTimeLimit)
			{
				// Splits seconds into days, hours, minutes and seconds; for example, 90061 gives
				// 1, 1, 1, 1.
				model.Days = intTimeLimit / (24 * 3600);
				model.Hours = (intTimeLimit % (24 * 3600)) / 3600;
				model.Minutes = ((intTimeLimit % (24 * 3600))  % 3600) / 60;
				model.Secunds =((intTimeLimit % (24 * 3600))  % 3600) % 60;
			}

			// Model title
			model.Description = dataModel.GetItemValueString("Description", "");
			model.ExeRunType = nmFileExeRunType.Terminal;

			string strLocalPath = dataModel.GetItemValueString("ExePath", "");
			if (strLocalPath.Length == 0)
				throw new Exception(string.Format("Executable path is not found for the model (model \"{0}\"). Model line: {1}", 
					model.Name, dataModel.LineStart));
			model.LocalPath = strLocalPath;
			// The name is registered only after ExePath is found, so a model without an executable
			// never claims a name.
			model.Name = AddObjectByUniqueName(_hashModelNames, dataModel.GetItemValueString("Name", ""), dataModel, model, "Model");
			model.ID = _proj.IdNew();
			// Defaults are used when fields are absent: localhost, port 3425, no command-line
			// keys, GUI hidden.
			model.IP = dataModel.GetItemValueString("IP", "localhost");
			model.Port = dataModel.GetItemValueInt("Port", 3425);
			model.RunKeys = dataModel.GetItemValueString("CommandLine", "");
			model.ShowGUI = dataModel.GetItemValueBool("ShowGUI", false);

			// Inputs are filled before outputs, so an input naming an output of the same model
			// reserves an ID that the output then takes.
			FillFiles(model, dataModel, true);
			FillFiles(model, dataModel, false);
		}
		/// <summary>
		/// Finds the first input parameter of the selected task whose file parameter name matches,
		/// ignoring case. It makes that parameter independent with both bounds required and upper
		/// strictly greater than lower, and throws if no parameter matches.
		/// </summary>
		private void FillTaskParamIndependent(SDS.SdsData dataIndependent)
		{
			// A missing field comes back as an empty string, which the check below rejects.
			string strIndependentName = dataIndependent.GetItemValueString("Parameter");
			// Поиск по   независимых параметров при условии одного выходного файла
			if (strIndependentName.Length == 0)
				throw new Exception(string.Format("Independent parameter need a name (field \"Parameter\"). Model line: {0}", dataIndependent.LineStart));
			foreach (nmInTaskParamInfo p in _proj.Tasks.SelectedTask.InParams)
			{
				string strName = _proj.IdToFileParamName(p.RefID);
				if (0 == string.Compare(strName, strIndependentName, true))
				{
					p.Type = nmInTaskParamType.Independent;
					p.LimitBottom = dataIndependent.GetItemValueDouble("LowerBound");
					p.LimitTop = dataIndependent.GetItemValueDouble("UpperBound");
					// NaN here means the bound was absent, since that is the getter's default.
					if (double.IsNaN(p.LimitBottom))
						throw new Exception(string.Format("Independent parameter need a lower bound (field \"LowerBound\"). Model line: {0}", dataIndependent.LineStart));
					if (double.IsNaN(p.LimitTop))
						throw new Exception(string.Format("Independent parameter need a upper bound (field \"UpperBound\"). Model line: {0}", dataIndependent.LineStart));
					if (p.LimitTop <= p.LimitBottom)
						throw new Exception(string.Format("Upper bound must be greater then lower bound (fields \"UpperBound\" and \"LowerBound\"). Model line: {0}", dataIndependent.LineStart));
					return;
				}
			}
			throw new Exception(string.Format("Independent parameter name \"{0}\" is not found (field \"Parameter\"). Model line: {1}", strIndependentName, dataIndependent.LineStart));
		}
		/// <summary>
		/// Marks a matching output parameter with optional bounds; each bound present adds its own
		/// limit flag. For example, only LowerBound 5 gives NotLess with a bottom of 5, and neither
		/// bound leaves None.
		/// </summary>
		private void FillTaskParamConstraint(SDS.SdsData dataConstraint)
		{
			string strConstraintyName = dataConstraint.GetItemValueString("Parameter");
			if (strConstraintyName.Length == 0)
				throw new Exception(string.Format("Constraint parameter need a name (field \"Parameter\"). Parameter line: {0}", dataConstraint.LineStart));
			foreach (nmOutTaskParamInfo p in _proj.Tasks.SelectedTask.OutParams)
			{
				string strName = _proj.IdToFileParamName(p.RefID);
				if (0 == string.Compare(strName, strConstraintyName, true))
				{
					double dblBottom = dataConstraint.GetItemValueDouble("LowerBound");
					double dblTop = dataConstraint.GetItemValueDouble("UpperBound");
					p.LimitType = nmOutTaskParamLimitType.None;
					if (!double.IsNaN(dblBottom))
					{
						p.LimitType |= nmOutTaskParamLimitType.NotLess;
						p.LimitBottom = dblBottom;
					}
					if (!double.IsNaN(dblTop))
					{
						p.LimitType |= nmOutTaskParamLimitType.NotMore;
						p.LimitTop = dblTop;
					}
					// The order check applies only when both bounds are given.
					if (!double.IsNaN(dblBottom) && !double.IsNaN(dblTop))
					{
						if (p.LimitTop <= p.LimitBottom)
							throw new Exception(string.Format("Upper bound must be greater then lower bound (fields \"UpperBound\" and \"LowerBound\"). Model line: {0}", dataConstraint.LineStart));
					}
					return;
				}
			}
			throw new Exception(string.Format("Constraint parameter name \"{0}\"is not found (field \"Parameter\"). Parameter line: {1}", strConstraintyName, dataConstraint.LineStart));
		}
		/// <summary>
		/// Sets the direction and importance of the first matching output parameter.
		/// </summary>
		private void FillTaskParamObjective(SDS.SdsData dataObjective)
		{
			string strObjectiveName = dataObjective.GetItemValueString("Parameter");
			if (strObjectiveName.Length == 0)
				throw new Exception(string.Format("Objective parameter need a name. Parameter line: {0}", dataObjective.LineStart));
			foreach (nmOutTaskParamInfo p in _proj.Tasks.SelectedTask.OutParams)
			{
				string strName = _proj.IdToFileParamName(p.RefID);
				if (0 == string.Compare(strName, strObjectiveName, true))
				{
					// Quote characters are stripped so that quoted values such as "'Maximize'"
					// still match; the comparison ignores case.
					string strDirection = dataObjective.GetItemValueString("Direction").Replace("\"", "").Replace("'", "");
					if (strDirection == null || strDirection.Length == 0)
						throw new Exception(string.Format("Objective parameter need a direction. Parameter line: {0}", dataObjective.LineStart));
					if (0 == string.Compare(strDirection, "Maximize", true))
						p.Type = nmOutTaskParamType.Maximize;
					else if (0 == string.Compare(strDirection, "Minimize", true))
						p.Type = nmOutTaskParamType.Minimize;
					else
						throw new Exception(string.Format("Objective parameter has invalid direction \"{0}\".\r\nDirection must be \"Maximaze\" or \"Minimize\". Parameter line: {1}", 
							strDirection, dataObjective.LineStart));
					// Распознавание важности для выходного оптимизационного параметра
					double dblImportance = dataObjective.GetItemValueDouble("Importance");
					// A missing importance counts as 1.0; the accepted range is 1.0 to 2.0
					// inclusive.
					if (double.IsNaN(dblImportance))
						dblImportance = 1.0;
					if (dblImportance < 1.0 || dblImportance > 2.0)
						throw new Exception(string.Format("Objective parameter has invalid importance \"{0}\".\r\nImportance must be > 1 and < 2. Parameter line: {1}", 
							dblImportance, dataObjective.LineStart));
					p.Significance = dblImportance;
					return;
				}
			}
			throw new Exception(string.Format("Objective parameter name \"{0}\"is not found. Parameter line: {1}", strObjectiveName, dataObjective.LineStart));
		}
		/// <summary>
		/// Определяет доступные файлы и параметры фитлр для PredefinedValues
		/// </summary>
		/// <returns>Временный объект с предопределёнными значениями входных параметров</returns>
		
		private nmTmpProjInfo GetPredefinedValues()
		{
			nmTmpProjInfo tmpProjInfo = new nmTmpProjInfo();
			// Инициализация входов и заполнение хэш-таблиц с входными и выходными параметрами
			foreach (nmModelInfo m in _proj.Models)
			{
				foreach (nmDataFileInfo dataFile in m.InFiles)
					tmpProjInfo.InParams.SetRange(_proj.ParamsFromFileText(m, dataFile, dataFile.FileTempate));
			}
			return tmpProjInfo;
		}
		private void ResetPredefinedValue(nmTmpProjInfo tmpProjInfo, nmInTaskParamInfo p)
		{
			// A parameter whose RefID has a parsed value becomes Dependent, with that value's text
			// as its formula.
			nmParamValue pv = tmpProjInfo.InParams.Item(p.RefID);
			if (pv != null)
			{
				p.Type = nmInTaskParamType.Dependent;
				p.Formula = nmVariantHelper.ToString(pv.Val);
			}
		}
		private void ResetPredefinedValue(nmInTaskParamInfo p)
		{
			// Rebuilds the temporary values on each call.
			ResetPredefinedValue(GetPredefinedValues(), p);
		}
		/// <summary>
		/// Applies predefined values to every input parameter of the task, except in OPTIMAWEB
		/// projects.
		/// </summary>
		private void ResetPredefinedValues(nmTaskInfo nmti)
		{
			nmTmpProjInfo tmpProjInfo;
			if (nmProjDataExchangeType.OPTIMAWEB == _proj.Type)
				return;
			
			tmpProjInfo = GetPredefinedValues();
			foreach (nmInTaskParamInfo p in nmti.InParams)
				ResetPredefinedValue(p);
		}
		/// <summary>
		/// Конвертирует файл в формате SDS в файл в формате OPM
		/// </summary>
		/// <param name="sdsFilePath">Путь к файлу в формате sds</param>
		/// <returns>Путь к файлу в формате opm</returns>
		public string Convert(string sdsFilePath)
		{
			SDS.SdsData data = SDS.SdsLoader.Load(sdsFilePath, true);

			_proj = new nmProjInfoCls();
		
			// Заполнение моделей
			SDS.SdsData dataTask = data.GetItem("Task");
			if (dataTask == null)
				throw new Exception("The Task structure is not found for the file.");
            SDS.SdsData dataModels = dataTask.GetItem("Model");
			if (dataModels == null)
				throw new Exception("The Model structure is not found for the file.");
			
			// Repeated Model nodes have been grouped into an array by the loader.
			if (dataModels.IsArray)
			{
				// Задача содержит массив моделей
				foreach (SDS.SdsData dataModel in dataModels.Items)
					FillModel(dataModel);
			}
			else
				// Задача содержит одну модель
				FillModel(dataModels);

			// Заполнение параметров задачи
			SDS.SdsData dataIndependent = dataTask.GetItem("Independent");
			SDS.SdsData dataConstraint = dataTask.GetItem("Constraint");
			SDS.SdsData dataObjective = dataTask.GetItem("Objective");
			if (dataIndependent == null)
				throw new Exception("The Independent structure is not found for the file.");
			if (dataConstraint == null)
				throw new Exception("The Constraint structure is not found for the file.");
			if (dataObjective == null)
				throw new Exception("The Objective structure is not found for the file.");
			nmTaskInfo nmTask = _proj.Tasks.AddNew();
			// Selecting the new task is needed because the parameter Fill methods work on
			// SelectedTask.
			_proj.Tasks.Selected = _proj.Tasks.IndexOf(nmTask);

			nmTask.Description = dataTask.GetItemValueString("Description", "");
			// Ограничение по машинному времени в секундах. По умолчанию = 86400 секунд = 1 сутки расчёта
			int tlimit = dataTask.GetItemValueInt("TimeLimit", 24 * 3600);
			nmTask.ExecLimit.Days = tlimit / (24 * 3600);
			nmTask.ExecLimit.Hours = (tlimit % (24 * 3600)) / 3600;
			nmTask.ExecLimit.Minutes = ((tlimit % (24 * 3600))  % 3600) / 60;

			nmTask.AccuracyOfSolution = dataTask.GetItemValueDouble("AccuracyOfSolution", 0.001);
			nmTask.AccuracyOfConstraintsObjective = dataTask.GetItemValueDouble("AccuracyOfConstraintsObjective", 0.001);
			nmTask.ExecLimit.Iterations = dataTask.GetItemValueInt("IterationLimit", 100000);
			nmTask.Name = dataTask.GetItemValueString("Name", "");
			nmTask.ID = _proj.IdNew();
			// More than one objective child gives 20 Pareto points. A single objective block counts
			// as one objective.
			nmTask.ParetoPointNumber = dataObjective.IsArray ? 20 : 1;

			// Creates the task's in and out parameters from the models; the Fill* methods below
			// only change existing ones.
			// The task's parameters are synchronized against the default project's task: a program that has not loaded its defaults gets them here.
			if (nmProjInfoCls.Default.Task == null) nmProjInfoCls.Default.Load();
			_proj.SynchronizeModels();
			// Runs before the independent parameters are filled, so their Independent type
			// overrides the Dependent type set here.
			ResetPredefinedValues(nmTask);

			// Fill independendt parameters
			if (dataIndependent.IsArray)
			{
				foreach (SDS.SdsData sds in dataIndependent.Items)
					FillTaskParamIndependent(sds);
			}
			else
				FillTaskParamIndependent(dataIndependent);

			// Fill constraint parameters
			if (dataConstraint.IsArray)
			{
				foreach (SDS.SdsData sds in dataConstraint.Items)
					FillTaskParamConstraint(sds);
			}
			else
				FillTaskParamConstraint(dataConstraint);

			// Fill objective parameters
			if (dataObjective.IsArray)
			{
				foreach (SDS.SdsData sds in dataObjective.Items)
					FillTaskParamObjective(sds);
			}
			else
				FillTaskParamObjective(dataObjective);

			_proj.ProgramVersion = "LORNETRO Project Loader 1.1 (from SDS file format)";

			// Сериализация
			string strFilePathNoExt = Path.GetDirectoryName(sdsFilePath);
			string strFilePathOut = (strFilePathNoExt.Length > 0 ? strFilePathNoExt + "\\" : "") + Path.GetFileNameWithoutExtension(sdsFilePath) + ".opm";
			// File.Create overwrites any existing file of that name.
			System.IO.Stream stream = System.IO.File.Create(strFilePathOut);
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formater = 
				new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			// The whole project graph is written with BinaryFormatter.
			formater.Serialize(stream, _proj);
			stream.Close();
			return strFilePathOut;
		}
		#endregion
	}
}
