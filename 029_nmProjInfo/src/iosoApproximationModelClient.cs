/*
 * Holds the settings of one approximation model attached to a project, either a model executable
 * or an .amdl XML file, and reads it into parameter names, input and output counts and data
 * points. LoadModel goes through LoadXml, which for an executable reuses or requests a sibling
 * .amdl file, then fills the fields that Exists, CheckCompatible, isEqual and CopyTo later read
 * from the Root node's Parameter, Algorithm and Data children. UpdateData reloads the model,
 * merges new rows into Data and rewrites the Data text. It then runs the approximator executable
 * under a project lock to rebuild the model, moving a backup back when the rebuild fails. Data and
 * MapStringOutParams are marked NonSerialized, and AfterOperation puts some fields back to
 * defaults when their deserialization fails.
 */
using CalraTo;
using IronPython.Runtime;
using norteNo;
using nmMUI;
using nmShared;
using nmSharedConst;
using nmTextView;
using nmWinControls;
using Microsoft.Scripting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;
using System.Runtime.Serialization;
using System.Diagnostics;
using Microsoft.Win32;

namespace nmProjInfo {
	[Serializable]
	[DebuggerDisplay("{Use}, {ModelPath}")]
	public class iosoApproximationModelClient: nmSerializeHelperSiteImpl, InmSerializeHelperSite, ISerializable {

		public static readonly string CommandLineArgument_iosoprojparam = "iosoprojparam";
		public static readonly string CommandLineArgument_iosoprojtask = "iosoprojtask";
		public static readonly string CommandLineArgument_iosoprojfull = "iosoprojfull";
		public static readonly string CommandLineArgument_model = "model";
		public static readonly string CommandLineArgument_logfile = "log";
		[NonSerialized]
		public static string CurrentCommandLineArguments = "";

		public iosoApproximationModelClient() {
		}
		/// <summary>
		/// Deserialization runs the parameterless constructor first, so field initializers supply
		/// defaults before nmSerializeHelper restores stored values and calls back into
		/// AfterOperation through the site argument.
		/// </summary>
		protected iosoApproximationModelClient(SerializationInfo info, StreamingContext context) : this() {
			nmShared.nmSerializeHelper.Deserialize(this, info, context, this);
		}
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
			nmShared.nmSerializeHelper.Serialize(this, info, context, null);
		}
		/// <summary>
		/// Acts only when a field failed to deserialize, with e set; each listed field is then
		/// reset to the value it would have in a new instance, and the method returns false for
		/// every input.
		/// </summary>
		public virtual bool AfterOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info, StreamingContext context, System.Reflection.FieldInfo fi, Exception e) {
			if (enuDirection != nmSerializeDirection.Deserialize || e == null) {
				return false;
			}
			switch (fi.Name) {
				case "_dateAmdl":
					_dateAmdl = new DateTime(0);
					break;
				case "_dateExe":
					_dateExe = new DateTime(0);
					break;
				case "_parameters":
					break;
				case "AutoUpdate":
					AutoUpdate = new iosoAutoUpdate();
					break;
				case "CalcMode":
					CalcMode = CalcModes.External;
					break;
			}
			return false;
		}

		public static string ApproximatorExeFileName = "SelteRex.exe";
		/// <summary>
		/// Reads the ApproximatorDir value under the approximation registry key in
		/// HKEY_LOCAL_MACHINE, read-only, and trims it; when the key or the value is missing, the
		/// application base directory is used instead.
		/// </summary>
		public static string ApproximatorFolder {
			get {
				string sf = AppDomain.CurrentDomain.BaseDirectory;

				RegistryKey rkNsptr = Registry.LocalMachine.OpenSubKey(
					nmRegMUIConst.nmMUIConst.csRegKeyApproximationName,
					false
				);
				if (rkNsptr == null) {
					return sf;
				}
				Object oObj = rkNsptr.GetValue("ApproximatorDir");
				if (oObj == null) {
					return sf;
				}
				return ((String)oObj).Trim();
			}
		}
		/// <summary>
		/// Used both to decide where the tool lives and, through ExeFile, as the program to run for
		/// models that are not executables.
		/// </summary>
		public static string ApproximatorExeFile {
			get {
				return Path.Combine(ApproximatorFolder, ApproximatorExeFileName);
			}
		}
		public enum CalcModes {
			External,
			Internal,
			DoNothing = 2,
			Online = Internal, Offline = External // The same values under the names that nmProjSettings uses.
		}

		/// <summary>
		/// Use and ModelPath are public fields and are copied and compared directly by CopyTo and
		/// isEqual.
		/// </summary>
		public bool Use;
		public string ModelPath = "";

		private CalcModes _calcMode;

		/// <summary>
		/// A DateTime of zero ticks is the earliest possible value, so any real file time compares
		/// as later than these defaults.
		/// </summary>
		private DateTime _dateAmdl = new DateTime(0);
		public DateTime DateAmdl {
			get {
				return _dateAmdl;
			}
			set {
				_dateAmdl = value;
			}
		}
		private DateTime _dateExe = new DateTime(0);
		public DateTime DateExe {
			get {
				return _dateExe;
			}
			set {
				_dateExe = value;
			}
		}

		/// <summary>
		/// Holds the Name attribute of each Parameter node, inputs and outputs together, in
		/// document order; LoadModel rebuilds it on every call.
		/// </summary>
		private List<String> _parameters = new List<string>();

		public iosoAutoUpdate AutoUpdate = new iosoAutoUpdate();

		private int _pointsCount, _inParamsCount, _outParamsCount;
		public int Version = 0;

		/// <summary>
		/// For an .exe model the model itself is the program to run; for an .amdl model the
		/// approximator executable is run instead.
		/// </summary>
		public string ExeFile {
			get {
				if (!isExecutableModel) {
					return ApproximatorExeFile;
				}
				return ModelPath;
			}
		}
		/// <summary>
		/// For an executable model the in, out and log files are placed by SelteRexModel relative
		/// to the model path; otherwise they sit in the approximator folder.
		/// </summary>
		private string GenerateFilePath(string fileNameDefault) {
			if (isExecutableModel) {
				return SelteRexModel.GenerateFilePath(ModelPath, fileNameDefault);
			} else {
				return Path.Combine(ApproximatorFolder, fileNameDefault);
			}
		}
		public string InFile {
			get {
				return GenerateFilePath(SelteRexModel.InFileNameDefault);
			}
		}
		public string OutFile {
			get {
				return GenerateFilePath(SelteRexModel.OutFileNameDefault);
			}
		}
		public string LogFile {
			get {
				return GenerateFilePath(SelteRexModel.LogFileNameDefault);
			}
		}
		public static string RequestAmdlFile(string amdlExeModelPath) {
			return SelteRexModel.RequestAmdlFile(amdlExeModelPath);
		}
		public bool isExecutableModel {
			get {
				// The comparison ignores case, as in LoadXml and UpdateData.
				return String.Compare(Path.GetExtension(ModelPath), ".exe", true) == 0;
			}
		}
		/// <summary>
		/// Needs an existing directory, an existing model file and at least one loaded parameter
		/// name, so a model that has never been loaded counts as missing.
		/// </summary>
		public bool Exists() {
			return DirPathExists() && File.Exists(ModelPath) && Parameters.Length > 0;
		}
		public bool DirPathExists() {
			return !String.IsNullOrEmpty(ModelPath) && Directory.Exists(
				Path.GetDirectoryName(ModelPath)
			);
		}
		public CalcModes CalcMode {
			get {
				return _calcMode;
			}
			set {
				_calcMode = CalcModes.External;
			}
		}
		public int PointsCount {
			get {
				return _pointsCount;
			}
			set {
				_pointsCount = value;
			}
		}
		public int InParamsCount {
			get {
				return _inParamsCount;
			}
			set {
				_inParamsCount = value;
			}
		}
		public int OutParamsCount {
			get {
				return _outParamsCount;
			}
			set {
				_outParamsCount = value;
			}
		}
		/// <summary>
		/// The getter returns a new array each time, so changing it does not touch the stored list;
		/// the setter copies the given items, and null clears the list to null.
		/// </summary>
		public string[] Parameters {
			get {
				if (_parameters != null) {
					return _parameters.ToArray();
				} else {
					return null;
				}
			}
			set {
				if (value == null) {
					_parameters = null;
				} else {
					if (_parameters == null) {
						_parameters = new List<string>();
					} else {
						_parameters.Clear();
					}
					_parameters.AddRange(value);
				}
			}
		}
		/// <summary>
		/// Throws when the path is empty or the file is missing; otherwise returns the parsed XML
		/// and records the last write time of the file that was loaded in _dateAmdl.
		/// </summary>
		public XmlDocument LoadXml() {
			if (string.IsNullOrEmpty(ModelPath)) {
				throw new Exception(nmMUISupport.cs_nmChart_LoadXml_EmptyPath_Err_Msg);
			}
			if (!File.Exists(ModelPath)) {
				throw new Exception(string.Format(nmMUISupport.cs_nmChart_LoadXml_PathNotFound_Err_Msg, ModelPath));
			}
			string fileAmdl = null;
			if (String.Compare(Path.GetExtension(ModelPath), ".exe", true) == 0) {
				try {
					// For an executable model the XML description is expected beside it, with the
					// same name and an .amdl extension.
					fileAmdl = Path.Combine(
						Path.GetDirectoryName(ModelPath),
						Path.GetFileNameWithoutExtension(ModelPath) + ".amdl"
					);
					DateTime dateExe = File.GetLastWriteTime(ModelPath);
					// The cached .amdl is reused only if the stored DateExe is not later than the
					// executable's write time and the .amdl was written no earlier than the
					// executable. Example: exe written at 10:00, .amdl at 10:05 and DateExe at
					// 10:00 means reuse; an .amdl written at 09:55 is requested again.
					if (File.Exists(fileAmdl) && DateExe <= dateExe) {
						if (File.GetLastWriteTime(fileAmdl) < dateExe) {
							fileAmdl = null;
						}
					} else {
						fileAmdl = null;
					}
					if (fileAmdl == null) {
						// A new description is requested from the executable, and its write time
						// is stored so the next call can reuse the result.
						fileAmdl = RequestAmdlFile(ModelPath);
						_dateExe = dateExe;
					}
				} catch (Exception e) {
					// A partly written or stale .amdl is removed before the error propagates, so
					// the next call requests it again.
					if (File.Exists(fileAmdl)) {
						File.Delete(fileAmdl);
					}
					throw e;
				}
			} else {
				fileAmdl = ModelPath;
			}
			XmlDocument doc = new XmlDocument();
			try {
				doc.Load(fileAmdl);
				_dateAmdl = File.GetLastWriteTime(fileAmdl);
				return doc;
			} catch (Exception e) {
				throw e;
			}
		}
		[NonSerialized]
		public List<List<object>> Data = new List<List<object>>();
		[NonSerialized]
		private Dictionary<int, ParamEntry> MapStringOutParams = new Dictionary<int, ParamEntry>();
		/// <summary>
		/// Clears Data, the counts and the parameter names before loading, so after any failure
		/// they stay empty or zero. A failure of LoadXml shows a message and returns null, while
		/// format errors in the XML are thrown. With storeData false only the counts, names and
		/// string map are filled, and the rows are not parsed.
		/// </summary>
		public XmlDocument LoadModel(bool storeData = true) {
			Data = new List<List<object>>();
			_outParamsCount = _inParamsCount = 0;
			_parameters = new List<string>();
			XmlDocument doc;
			try {
				doc = LoadXml();
			} catch (Exception ex) {
				nmShared.SharedLog.AddToLog("iosoApproximationModelClient.LoadModel", ex, true);
				// The first message is for a model file that cannot be found; the second is for a
				// file that exists but could not be read.
				if (String.IsNullOrEmpty(ModelPath) || !File.Exists(ModelPath)) {
					nmMessageBox.ShowError(
						"Не удалось обнаружить исполняемый файл модели аппроксимации:\r\n" + ModelPath +
						"\r\nВозможно, он был удален.\r\n" +
						"Вы можете найти его и разместить по указанному пути или создать новую модель аппроксимации по имеющимся данным и подключить ее."
					);
				} else {
					nmMessageBox.ShowError(
						"Не удалось загрузить данные из указанного файла модели аппроксимации:\r\n" + ModelPath +
						"\r\nВозможно, файл поврежден или записан в неверном формате.\r\n" +
						"Вы можете найти его и разместить по указанному пути или создать новую модель аппроксимации по имеющимся данным и подключить ее.\r\n" +
						"Сообщение об ошибке: '" + ex.Message + "'."
					);
				}
				return null;
			}

			// добавляю данные об имеющейся математической модели
			XmlNode xnRoot = doc.SelectSingleNode("Root");
			if (xnRoot == null) {
				nmProjInfoCls.AddToLog(@"iosoApproximationModel.LoadModel: 'Root' node not found.", false);
				throw new Exception(nmMUISupport.cs_nmChart_LoadXml_InvalidAmdlFileFormatRootNotFound_Err_Msg);
			}
			// Version comes from the Root attribute of that name, with 1 passed as the fallback.
			Version = XmlHelper.XmlGetAtributeInt(xnRoot, "Version", 1);
			XmlNodeList xnlFuncList = xnRoot.SelectNodes("Algorithm");
			// Each Algorithm node stands for one output parameter.
			_outParamsCount = xnlFuncList.Count;
			if (_outParamsCount == 0) {
				nmProjInfoCls.AddToLog(@"iosoApproximationModel.LoadModel: нет выходных параметров в файле с описанием аппроксимирующей модели.", false);
				throw new Exception(nmMUISupport.cs_nmChart_LoadXml_InvalidAmdlFileFormatOutputsNotFound_Err_Msg);
			}
			XmlNodeList xnlParamList = xnRoot.SelectNodes("Parameter");
			// Parameter nodes list inputs and outputs together, so inputs are the remainder.
			// Example: 5 Parameter nodes and 2 Algorithm nodes give 3 inputs; 2 of each give 0 and
			// the file is rejected.
			_inParamsCount = xnlParamList.Count - _outParamsCount;
			if (_inParamsCount <= 0) {
				nmProjInfoCls.AddToLog(@"iosoApproximationModel.LoadModel: не соответствует количество параметров и алгоритмов в файле с описанием аппроксимирующей модели.", false);
				throw new Exception(nmMUISupport.cs_nmChart_LoadXml_InvalidAmdlFileFormatAlgsAndParamsNumberNotCorrespondg_Err_Msg);
			}
			foreach (XmlNode xnParam in xnlParamList) {
				_parameters.Add(XmlHelper.XmlGetAtribute(xnParam, "Name", null));
			}
			// The map ties column indexes to lists of string values, so text values stored as
			// numbers can be turned back into text below.
			MapStringOutParams = SelteRexModel.LoadMap(xnRoot);
			#region Считываю рассчитанные точки
			XmlNode xnData = xnRoot.SelectSingleNode("Data");
			if (xnData == null) {
				nmProjInfoCls.AddToLog(@"iosoApproximationModel.LoadModel: 'Data' node not found.", false);
				throw new Exception(nmMUISupport.cs_nmChart_LoadXml_InvalidAmdlFileFormatDataNodeNotFound_Err_Msg);
			}
			// Each non-empty line of the Data text is one point. Example: "1\t2\r\n3\t4\r\n" gives
			// 2 points, because the split ignores the empty pieces between \r and \n.
			String[] arrStrs = xnData.InnerText.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			_pointsCount = arrStrs.Length;
			if (storeData) {
				foreach (string str in arrStrs) {
					List<object> arrValues = new List<object>();
					string[] str_vals = str.Split("\t".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
					for (int _i = 0; _i < str_vals.Length; _i++) {
						string str_val = str_vals[_i];
						// Values are parsed with Double.Parse under the current culture, and
						// GetMappingObj receives the column index so a string column can be mapped
						// back through MapStringOutParams.
						arrValues.Add(SelteRexModel.GetMappingObj(_i, Double.Parse(str_val), MapStringOutParams));
					}
					Data.Add(arrValues);
				}
			}
			#endregion
			return doc;
		}
		/// <summary>
		/// Arguments for running the model: an .amdl path is passed after -m in quotes, with any
		/// quotes in the path removed first, while an executable model gets -rw.
		/// </summary>
		public string RunKeys {
			get {
				if (!isExecutableModel) {
					return String.Format("-m \"{0}\"", ModelPath.Replace("\"", ""));
				} else {
					return "-rw";
				}
			}
		}
		/// <summary>
		/// Reloads only the counts and names of this model and compares them with the project's
		/// input and output parameters; a load that just returns null leaves both counts at zero
		/// for the comparison.
		/// </summary>
		public bool CheckCompatible(nmModelInfo m, bool showMessage = true) {
			try {
				LoadModel(false);
			} catch (Exception e) {
				if (showMessage) {
					nmMessageBox.ShowWarning(
						string.Format(
							nmMUISupport.cs_nmChart_LoadXml_InvalidAmdlFileLoading_Err_Msg,
							m.ApproximationModel.ModelPath,
							e.Message
						)
					);
				}
				return false;
			}
			// These locals hold the project model's counts, while the properties in the test below
			// hold the counts read from the approximation file.
			int _inParamsCount = m.GetInParams(true).Count;
			int _outParamsCount = m.GetOutParams(false).Count;
			if (InParamsCount != _inParamsCount || OutParamsCount != _outParamsCount) {
				if (showMessage) {
					nmMessageBox.ShowWarning(
						string.Format(
							nmMUISupport.cs_nmChart_ApprAndModelParamsNotCorrespondg_Err_Msg,
							_inParamsCount, _outParamsCount,
							InParamsCount, OutParamsCount
						)
					);
				}
				return false;
			}
			return true;
		}
		/// <summary>
		/// Does nothing for columns whose parameter is not a string. Otherwise it creates the map
		/// when it is null, which is why it is passed by ref, adds an entry keyed by column index
		/// with the parameter ID and an empty name list, and appends the value's text when
		/// appendValue is set.
		/// </summary>
		public static void AppendStringOutParamsMap(
			List<nmFileParamInfo> parameters,
			int paramProtocolArrIndex,
			object obj,
			bool mapStringOutParamsUseNames,
			ref Dictionary<int, CalraTo.ParamEntry> mapStringOutParams,
			bool appendValue = true
		) {
			if (!parameters[paramProtocolArrIndex].isString) {
				return;
			}
			if (mapStringOutParams == null) {
				mapStringOutParams = new Dictionary<int, ParamEntry>();
			}
			if (!mapStringOutParams.ContainsKey(paramProtocolArrIndex)) {
				ParamEntry pe = new ParamEntry(
					parameters[paramProtocolArrIndex].ID,
					new UniqueList<string>(),
					mapStringOutParamsUseNames,
					"empty"
				);
				if (appendValue) {
					pe.Names.Add(obj.ToString());
				}
				mapStringOutParams.Add(paramProtocolArrIndex, pe);
			} else {
				if (appendValue) {
					mapStringOutParams[paramProtocolArrIndex].Names.Add(obj.ToString());
				}
			}
		}
		/// <summary>
		/// The first row of data must have as many columns as the model has parameter names, inputs
		/// and outputs together. When clearData is set the new rows replace the loaded points;
		/// otherwise they are added after them.
		/// </summary>
		public void UpdateData(
			List<List<object>> data,
			bool clearData,
			SimpleCallBack callback = null,
			List<nmFileParamInfo> parameters = null,
			bool showOkMsg = true
		) {
			// Loading also fills Data with the points already in the model, which the merge below
			// needs.
			XmlDocument doc = LoadModel();
			if (doc == null) {
				return;
			}
			#region Проверяем данные
			if (data == null || data.Count == 0) {
				nmProjInfoCls.AddToLogAssertIf("iosoApproximationModel.UpdateData. Пуст параметр data.", true);
				return;
			}
			// After a successful load Data holds the stored points, so an empty Data means the
			// file has no points and nothing is merged.
			if (Data == null || Data.Count == 0) {
				nmProjInfoCls.AddToLogAssertIf("iosoApproximationModel.UpdateData. Пусто поле Data.", true);
				return;
			}
			if (data[0].Count != _parameters.Count) {
				nmProjInfoCls.AddToLogAssertIf(
					String.Format("iosoApproximationModel.UpdateData. Количество параметров должно совпадать с количеством параметров в новых данных ({0} != {1}).", data[0].Count, _parameters.Count),
					true
				);
				return;
			}
			#endregion проверяем данные
			if (clearData) {
				Data.Clear();
			}
			Data.AddRange(data);
			nmProjInfoCls.AddToLogAssertIf("iosoApproximationModel.UpdateData. По одной-двум точкам едва ли кто-то строит интерполяцию.", Data.Count <= 2);
			// Input values array
			object[] iA = new object[_inParamsCount];
			Dictionary<String, List<Object>> hash = new Dictionary<string, List<object>>();
			// Rows are keyed by the name GetUniqNameByInputArr builds from their first
			// _inParamsCount values, so a later row replaces an earlier one with the same inputs.
			// Example: with 2 inputs, rows (1, 2, 5) and (1, 2, 7) leave only (1, 2, 7). Every row
			// must have at least _inParamsCount values.
			foreach (List<object> xaValues in Data) {
				for (int _i = 0; _i < iA.Length; _i++) {
					iA[_i] = xaValues[_i];
				}
				String sName = nmModelSafeFileInfo.GetUniqNameByInputArr(iA);
				if (hash.ContainsKey(sName)) {
					hash[sName] = xaValues;
				} else {
					hash.Add(sName, xaValues);
				}
			}

			Data = hash.Values.ToList();

			XmlNode xnRoot = doc.SelectSingleNode("Root");
			if (xnRoot == null) {
				nmProjInfoCls.AddToLog(@"iosoApproximationModel.UpdateData: 'Root' node not found.", false);
				return;
			}
			StringBuilder sbData = new StringBuilder();
			// Each row becomes one tab-separated line of numbers, with string values turned into
			// numbers through the map. A row whose conversion throws is logged and no line is
			// written for it.
			foreach (List<object> values in Data) {
				Double[] dataPointIn = new Double[values.Count];
				int t1 = 0;
				try {
					for (; t1 < values.Count; t1++) {
						// When given, parameters is indexed by column directly and must cover every column.
						// String values are registered in the map before being turned into
						// numbers.
						if (parameters != null) {
							AppendStringOutParamsMap(parameters, t1, values[t1], true, ref MapStringOutParams);
						}
						dataPointIn[t1] = SelteRexModel.GetMappingVal(t1, values[t1], MapStringOutParams, true);
					}
					sbData.AppendLine(String.Join("\t", dataPointIn));
				} catch (Exception ex) {
					nmShared.SharedLog.AddToLog(String.Format("iosoApproximationModelClient.UpdateData. Параметр {0}, значение {1}", t1, values[t1]), ex, true);
					dataPointIn[t1] = Double.NaN;
				}
			}
			// The map is written back after all rows, so values added while converting are saved
			// with the data that uses them.
			SelteRexModel.SaveMap(xnRoot, MapStringOutParams);
			XmlNode xnData = xnRoot.SelectSingleNode("Data");
			if (xnData == null) {
				nmProjInfoCls.AddToLog(@"iosoApproximationModel.UpdateData: 'Data' node not found.", false);
				return;
			}
			xnData.InnerText = sbData.ToString();
			// The current model is moved to .bak so that ModelPath existing after the tool runs
			// means the tool produced a new file; on failure the backup is moved back. For an .amdl
			// model the data is written to ModelPath itself, after the move.
			string fileOld = ModelPath + ".bak";
			String sAmdlFilePath = Path.Combine(
				Path.GetDirectoryName(ModelPath),
				Path.GetFileNameWithoutExtension(ModelPath) + ".amdl"
			);
			try {
				if (File.Exists(ModelPath)) {
					if (File.Exists(fileOld)) {
						File.Delete(fileOld);
					}
					nmPath.FileMove(ModelPath, fileOld);
				}
				// The XML is always saved to the .amdl path next to ModelPath; for an executable
				// model that is the file passed to the approximator.
				doc.Save(sAmdlFilePath);
			} catch (Exception _ex) {
				nmProjInfoCls.AddToLog(_ex.Message, false);
			}

			// The project stays locked for the whole rebuild; the finally block below releases it
			// on every exit, including the early return after a failed callback.
			nmProjInfoCls.ActiveProject.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
			try {
				bool fIsExe = String.Compare(Path.GetExtension(ModelPath), ".exe", true) == 0;
				// The /bm switch tells the tool whether the model is an executable or an .amdl
				// file; it is followed by the quoted .amdl path.
				string sArg = fIsExe ? "/bm:exe" : "/bm:amdl";
				string sParameters = String.Format(
					"{0} \"{1}\"",
					sArg,
					sAmdlFilePath
				);
				// The approximator runs hidden in its own folder behind a wait dialog, whose
				// result shows whether the user cancelled.
				DialogResult rslt = dlgWating.RunProcess(
					Form.ActiveForm,
					nmMUISupport.cs_nmChart_Approximator_Msg_Caption,
					nmMUISupport.cs_nmChart_ApprModelRebuildWaiting_Msg,
					ApproximatorExeFile,
					ApproximatorFolder,
					sParameters,
					ProcessWindowStyle.Hidden,
					null,
					-1
				);
				bool fRsltOk = File.Exists(ModelPath);
				if (fRsltOk) {
					// The new file must have been created after the date stored for this kind of
					// model, so an old file left in place is not taken as a fresh result.
					DateTime dateExe = (fIsExe ? DateExe : DateAmdl);
					DateTime dateExeCurr = File.GetCreationTime(ModelPath);
					if (dateExe < dateExeCurr) {
						if (File.Exists(fileOld)) {
							File.Delete(fileOld);
						}
						// A fresh file counts as success only when the wait dialog was not
						// cancelled; the backup is deleted in either case.
						fRsltOk = DialogResult.Cancel != rslt;
						if (!fRsltOk) {
							nmMessageBox.Show(Form.ActiveForm, nmMUISupport.cs_nmChart_ApprModelRebuildCanceled_Msg, nmMUISupport.cs_nmChart_Approximator_Msg_Caption);
						} else {
							// Reloading refreshes the counts, names and dates from the rebuilt
							// model before the callback sees them.
							LoadModel(false);
							if (callback != null) {
								try {
									callback(null);
								} catch (Exception e) {
									nmProjInfoCls.AddToLog("iosoApproximationModelClient.UpdateData. Вызов callback привел к ошибке.", e, true);
									nmMessageBox.ShowError(Form.ActiveForm, "Callback error. " + e.Message, nmMUISupport.cs_nmChart_Approximator_Msg_Caption);
									return;
								}
							}
							#region Индикация удачного построения алгебраической модели
							if (showOkMsg) {
								nmMessageBox.Show(Form.ActiveForm, nmMUISupport.cs_nmChart_ApprModelRebuildSuccess_Msg, nmMUISupport.cs_nmChart_Approximator_Msg_Caption);
							}
							#endregion
						}
					}
				}
				// On failure the backup goes back to ModelPath only if nothing new was left there.
				// The message is then the cancel notice, the tool's log file read with the system
				// default encoding, or a generic error.
				if (!fRsltOk) {
					if (File.Exists(fileOld) && !File.Exists(ModelPath)) {
						nmPath.FileMove(fileOld, ModelPath);
					}
					if (DialogResult.Cancel == rslt) {
						nmMessageBox.Show(Form.ActiveForm, nmMUISupport.cs_nmChart_ApprModelRebuildCanceled_Msg, nmMUISupport.cs_nmChart_Approximator_Msg_Caption);
					} else {
						string sErr = File.Exists(LogFile) ?
							File.ReadAllText(LogFile, Encoding.Default) :
							nmMUISupport.cs_nmChart_ApprModelRebuildUnexpected_Error_Msg;
						nmMessageBox.ShowError(Form.ActiveForm, sErr, nmMUISupport.cs_nmChart_Approximator_Msg_Caption);
					}
				}
			} catch (Exception ex) {
				nmProjInfoCls.AddToLog("UpdateData. Exited. Ошибка: " + ex.Message + "\r\n" + ex.StackTrace, false);
			} finally {
				nmProjInfoCls.ActiveProject.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
			}
		}

		/// <summary>
		/// Returns the chosen path, or null when the dialog is closed without OK or fails to open;
		/// ModelPath itself is not changed.
		/// </summary>
		public string ChooseModel() {
			using (System.Windows.Forms.OpenFileDialog fd = new System.Windows.Forms.OpenFileDialog()) {
				fd.Title = nmMessageBox.WrapCaption(nmMUISupport.cs_OpenFileDialog_Caption);
				fd.CheckPathExists = true;
				fd.CheckFileExists = true;
				fd.RestoreDirectory = false;
				// Path methods throw on malformed paths, so a bad ModelPath just leaves the dialog
				// without a starting folder or file name.
				try {
					fd.InitialDirectory = Path.GetDirectoryName(ModelPath);
					fd.FileName = Path.GetFileName(ModelPath);
				} catch {
					// для пущей стабильности
				}
				fd.Filter = nmMUISupport.cs_nmChart_ApprModelOpenDlgFilter;
				// Filter 1 is chosen when ModelPath is blank or ends in ".exe" in that exact case,
				// and filter 2 otherwise.
				fd.FilterIndex = string.IsNullOrWhiteSpace(ModelPath) || String.Compare(Path.GetExtension(fd.FileName), ".exe") == 0 ? 1 : 2;
				try {
					if (fd.ShowDialog(Form.ActiveForm) != DialogResult.OK) {
						return null;
					}
				} catch (Exception e) {
					nmMessageBox.Show(
						Form.ActiveForm, nmMUISupport.cs_LocalPathError_Msg + e.Message, nmMUISupport.cs_LocalPathError_Caption,
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Exclamation
					);
					return null;
				}
				return fd.FileName;
			}
		}


		/// <summary>
		/// Copies the settings into amc field by field; Parameters goes through the property, so
		/// amc gets its own list, and AutoUpdate is copied into amc's existing instance.
		/// </summary>
		public void CopyTo(iosoApproximationModelClient amc, bool copyData = true) {
			amc.DateAmdl = DateAmdl;
			// amc.Data is replaced by a new list; each row is a new list holding
			// the same element objects.
			if (Data == null || !copyData) {
				amc.Data = null;
			} else {
				amc.Data = new List<List<object>>();
				foreach (List<object> lo in Data) {
					amc.Data.Add(new List<object>(lo));
				}
			}
			amc.DateExe = DateExe;
			amc.InParamsCount = InParamsCount;
			amc.ModelPath = ModelPath;
			amc.OutParamsCount = OutParamsCount;
			amc.Parameters = Parameters;
			amc.PointsCount = PointsCount;
			amc.Use = Use;
			amc.CalcMode = CalcMode;
			AutoUpdate.CopyTo(amc.AutoUpdate);
		}
		/// <summary>
		/// Two models that both fail Exists are equal, and a model that exists never equals one
		/// that does not. Otherwise the path, ignoring case, the model kind, both dates, the
		/// parameter count, the output count and the point count must match. With checkData the
		/// rows are also compared cell by cell using object.Equals.
		/// </summary>
		public bool isEqual(iosoApproximationModelClient amc, bool checkData = false) {
			bool e = Exists();
			bool e1 = amc.Exists();
			if (!e && !e1) {
				return true;
			}
			if (e && !e1 || !e && e1) {
				return false;
			}
			bool fEquals =
				String.Compare(ModelPath, amc.ModelPath, true) == 0 &&
				isExecutableModel == amc.isExecutableModel &&
				DateAmdl == amc.DateAmdl && DateExe == amc.DateExe &&
				Parameters.Length == amc.Parameters.Length &&
				OutParamsCount == amc.OutParamsCount &&
				PointsCount == amc.PointsCount;
			if (!fEquals || !checkData) {
				return fEquals;
			}
			e = Data != null && Data.Count > 0;
			e1 = amc.Data != null && amc.Data.Count > 0;

			// Null and empty Data are treated the same, so two models without loaded points are
			// equal here.
			if (!e && !e1) {
				return true;
			}
			if (e && !e1 || !e && e1) {
				return false;
			}
			if (Data.Count != amc.Data.Count) {
				return false;
			}
			for (int _i = 0; _i < Data.Count; _i++) {
				List<object> lo = Data[_i];
				List<object> lo1 = amc.Data[_i];

				e = lo != null && lo.Count > 0;
				e1 = lo1 != null && lo1.Count > 0;

				// A null or empty row is logged but does not end the comparison; two such rows at
				// the same index are skipped.
				if (!e || !e1) {
					nmProjInfoCls.AddToLog("isEqual. Странная ситуация: пропуски в массиве строк базовых данных аппр.модели. Но алгоритм сравнения может продолжать работу.", false);
				}
				if (e || e1) {
					if (e && !e1 || !e && e1) {
						return false;
					}
					if (lo.Count != lo1.Count) {
						nmProjInfoCls.AddToLog("isEqual. Количество параметров проверено выше, оно совпадает. Но не совпадает количество ячеек в строке. Это какая-то ошибка.", false);
						return false;
					}
					for (int _i1 = 0; _i1 < lo.Count; _i1++) {
						if (!object.Equals(lo[_i1], lo1[_i1])) {
							return false;
						}
					}
				}
			}
			return true;
		}
	}
}
