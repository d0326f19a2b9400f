/*
 * Builds a new project and its selected task from an XML task description, then reads binary
 * history files from the same folder into that task. LoadTaskXmlFile validates the XML and turns
 * it into optimizer input data, project data and algorithm settings. AddTaskSettings copies the
 * input bounds and the response settings into the selected task. MakeProjectAndTaskByOPMXmlFiles
 * prepares an ANSYS model with generated in/out file templates. MakeProjectAndTaskByOptAPIXmlFiles
 * loads the existing calculation history and enables OptAPITimer. Both store the folder in
 * _sPathToApiIOFolder, which the history loaders read from; the loaders append records, and
 * XMLApiWaitDataFile checks whether a file has grown.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Schema;

using nmCore;
using nmDetail;
using nmMUI;
using nmNetworkTools;
using nmOptimizerLib;
using nmParamStudies;
using nmPrintSupport;
using nmProjInfo;
using nmProjSettings;
using nmProjSettings.plugins;
using nmProtocol;
using nmRegMUIConst;
using nmResult;
using nmSharedConst;
using nmShared;
using nmWinControls;
using nmWordExportSupport;

using COMNtwrkHlprLibLib;



#endregion

namespace nmMain
{
	public partial class nmMainCtl : UserControl {

		/// <summary>
		/// Convenience overload for callers that do not need the algorithm settings; it discards
		/// them.
		/// </summary>
		private bool LoadTaskXmlFile(string sFullPathToTaskXmlFile, out OptDataIn odiTask, out ProjectData projData)
		{
			AlgSettings _algSettings;
			return LoadTaskXmlFile(sFullPathToTaskXmlFile, out odiTask, out projData, out _algSettings);
		}

		/// <summary>
		/// All three outputs are created before any reading, so a caller gets non-null objects even
		/// on a false return. Returns false on validation failure, on any exception, or on a
		/// converter read error. Only the first two cases show a message here. Attributes and
		/// elements that are absent keep the defaults of the new objects.
		/// </summary>
		private bool LoadTaskXmlFile(string sFullPathToTaskXmlFile, out OptDataIn odiTask, out ProjectData projData, out AlgSettings algSettings)
		{
			odiTask = new OptDataIn();
			projData = new ProjectData();
			algSettings = new AlgSettings();

			XDocument x;
			try
			{
				// The schema is taken from the application startup folder. A null document and a
				// failed extra check are both reported as the same validation error.
				x = LoadAndValidateXMLFile(sFullPathToTaskXmlFile, Application.StartupPath + @"\task.xsd");
				if (x == null || !AdditionalValidateXMLTaskFile(x.Root))
				{
					nmMessageBox.Show(this,
					                  nmMUISupport.nmMainCtlOpenPrjFileErr + "XML-file validation error: format or content is invalid.",
					                  nmMUISupport.nmMainCtlReadPrjCaption,
					                  MessageBoxButtons.OK,
					                  MessageBoxIcon.Hand);
					return false;
				}
			}
			catch (Exception ex)
			{
				nmMessageBox.Show(this,
				                  nmMUISupport.nmMainCtlOpenPrjFileErr + " " + ex.Message + ex.StackTrace,
				                  nmMUISupport.nmMainCtlReadPrjCaption,
				                  MessageBoxButtons.OK,
				                  MessageBoxIcon.Hand);
				return false;
			}

			try
			{
				bool resultHasReadError;
				// A read error reported through resultHasReadError returns false without a message
				// box from this method.
				odiTask = nmOptimizerHelper.OptimizerGetDataInStructFromXML(
				 x,
				 null,
				 null,
				 out resultHasReadError);
				if (resultHasReadError)
					return false;
			}
			catch (Exception ex)
			{
				// An nmException supplies its own caption; any other exception is shown with the
				// default caption.
				var nmEx = ex as nmException;
				if (nmEx != null)
				{
					nmMessageBox.Show(this, ex.Message, nmEx.CaptionText, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				else
				{
					nmMessageBox.Show(this, ex.Message);
				}
				return false;
			}

			XElement rootElement = x.Root;
			XAttribute xa;

			// An integrator value other than the four listed leaves ModelTypeGuid at the
			// ProjectData default.
			if ((xa = rootElement.Attribute("integrator")) != null)
			{
				switch (xa.Value)
				{
					case "ANSYSModelW32":
						projData.ModelTypeGuid = nmModelTypeGuides.ANSYSModelW32;
						break;
					case "ANSYSModelW64":
						projData.ModelTypeGuid = nmModelTypeGuides.ANSYSModelW64;
						break;
					case "ANSYSModelL32":
						projData.ModelTypeGuid = nmModelTypeGuides.ANSYSModelL32;
						break;
					case "ANSYSModelL64":
						projData.ModelTypeGuid = nmModelTypeGuides.ANSYSModelL64;
						break;
				}
			}

			if ((xa = rootElement.Attribute("integr_proj_path")) != null)
				projData.IntegrProjPath = xa.Value;
			if ((xa = rootElement.Attribute("mode")) != null)
				projData.Mode = xa.Value.ToLower();
			if ((xa = rootElement.Attribute("filename")) != null)
				projData.FileName = xa.Value;
			if ((xa = rootElement.Attribute("desc")) != null)
				projData.Desc = xa.Value;
			if ((xa = rootElement.Attribute("version")) != null)
				projData.Version = xa.Value;
			if ((xa = rootElement.Attribute("workpath")) != null)
				projData.WorkPath = xa.Value;
			if ((xa = rootElement.Attribute("name")) != null)
				projData.Name = xa.Value;
			// Only an attribute that parses as false selects Min. For example, "False" parses with
			// b false and gives Min, while "true", "no" or an empty value all give Adaptive.
			if ((xa = rootElement.Attribute("adaptive")) != null) {
                bool b;
                projData.CoresLoadMode = (bool.TryParse(xa.Value, out b) && !b) ? 
					nmProjInfo.CoresLoadModes.Min : nmProjInfo.CoresLoadModes.Adaptive;
            }

			var eAlgSettings = rootElement.Element("AlgSettings");
			if (eAlgSettings != null)
			{
				var e = eAlgSettings.Element("MaxTime");
				if (e != null)
				{
					// int.TryParse writes 0 to its out argument when parsing fails. An unparsable
					// attribute therefore replaces the default with 0 rather than leaving it
					// unchanged.
					if ((xa = e.Attribute("day"))  != null) int.TryParse(xa.Value, out algSettings.ExecLimit.Days);
					if ((xa = e.Attribute("hour")) != null) int.TryParse(xa.Value, out algSettings.ExecLimit.Hours);
					if ((xa = e.Attribute("min"))  != null) int.TryParse(xa.Value, out algSettings.ExecLimit.Minutes);
				}

				if ((e = eAlgSettings.Element("MaxIter")) != null)
				{
					if ((xa = e.Attribute("count")) != null) int.TryParse(xa.Value, out algSettings.ExecLimit.Iterations);
				}

				if ((e = eAlgSettings.Element("AccuracyOfSolution")) != null)
				{
					// Double.TryParse uses the current culture here, and a failed parse also
					// stores 0.
					if ((xa = e.Attribute("value")) != null) Double.TryParse(xa.Value, out algSettings.AccuracyOfSolution);
				}

				if ((e = eAlgSettings.Element("AccuracyOfConstraintsObjective")) != null)
				{
					if ((xa = e.Attribute("value")) != null) Double.TryParse(xa.Value, out algSettings.AccuracyOfConstraintsObjective);
				}

				if ((e = eAlgSettings.Element("ParetoCount")) != null)
				{
					if ((xa = e.Attribute("value")) != null) int.TryParse(xa.Value, out algSettings.ParetoCount);
				}

				if ((e = eAlgSettings.Element("CPUCount")) != null)
				{
					if ((xa = e.Attribute("value")) != null) int.TryParse(xa.Value, out algSettings.CPUCount);
				}
			}

			return true;
		}

		/// <summary>
		/// Pairs each input and each response with its name by array index, so the name arrays must
		/// run parallel to the data arrays. The names must already exist as project parameters,
		/// because GetParamByName supplies the ID. That ID selects the entry in the currently
		/// selected task.
		/// </summary>
		private void AddTaskSettings(OptDataIn odiTask)
		{
			for (int i = 0; i < odiTask.arrAnalysisInputs.Length; i++)
			{
				var ifpi = m_ProjInfo.GetParamByName(odiTask.arrAnalysisInputNames[i]);
				var scom = m_ProjInfo.Tasks.SelectedTask.InParams.Item(ifpi.ID);
				var ai = odiTask.arrAnalysisInputs[i];
				scom.Type = nmInTaskParamType.nmTaskParamTypeImportant;
				AnalysisInputDefExtended scomext;
                // A parameter is treated as an enumeration only if extended attributes exist for
                // its iID and carry a non-empty sEnum. Its limits are then the first and last
                // elements of the parsed array, not the XML lower and upper bounds.
                if (odiTask.dicInputExtendedAtributes != null 
					&& odiTask.dicInputExtendedAtributes.TryGetValue(ai.iID, out scomext)
					&& !string.IsNullOrEmpty(scomext.sEnum)) {
					// enumerated param
					double[] valsOut;
					valsOut = nmMathParser.nmMathParserUI.EnumFromString(scomext.sEnum);
					scom.IsEnum = true;
					scom.dArrEnumVals = valsOut;
					scom.LimitBottom = valsOut[0];
					scom.LimitTop = valsOut[valsOut.Length - 1];

				} else {
					// simple param
					scom.IsEnum = false; 
					scom.LimitBottom = ai.dLower;
					scom.LimitTop = ai.dUpper;

				}
			}
            // Response importance and bounds are copied as they are. The response type code is
            // mapped to both the task output type and the limit type.
            for (int i = 0; i < odiTask.arrAnalysisResponses.Length; i++)
            {
                var ifpi = m_ProjInfo.GetParamByName(odiTask.arrAnalysisResponseNames[i]);
                var scom = m_ProjInfo.Tasks.SelectedTask.OutParams.Item(ifpi.ID);
                var ar = odiTask.arrAnalysisResponses[i];
                scom.Significance = ar.dImportance;
                scom.LimitBottom = ar.dLower;
                scom.LimitTop = ar.dUpper;
                // check for param types
                nmProjInfo.nmOptimizerHelper.GetOptOutType(ar.iAnalysisResponseType,
                                                           out scom.Type, out scom.LimitType);
            }
		}

		/// <summary>
		/// Creates a reference point named after the parameter and binds the parameter to it, so
		/// the value is found around that name rather than at a fixed line. It then appends one
		/// template line. For example, name "x1" and default "0.5" give "x1=\t0.5#\r\n". A null
		/// defaultValue falls back to the parameter's PredefinedValue.
		/// </summary>
		private void AddParamToTemplateByOPMXmlFile(nmDataFileInfo file, int paramIndex, StringBuilder sb,
		 string defaultValue = null, string pattern = "{0}=\t{1}#\r\n")
		{
			var param = file.Params[paramIndex];
			var rp = file.RefPoints.AddNew();
			rp.ID = m_ProjInfo.IdNew();
			rp.Index = 0;
			rp.Name = m_ProjInfo.ParamGetName(param);
			param.RefPointID = rp.ID;
			param.PosType = nmFileParamPosType.nmFileParamPosTypeAROUNDREFPOINT;
			param.LineNumber = -1;
			param.FieldNumber = 1;
			// The separator set contains the '=' and '#' that bracket the value in the generated
			// template line.
			param.Separator = "[|#=";

			sb.AppendFormat(pattern, rp.Name, defaultValue ?? param.PredefinedValue);
		}

		/// <summary>
		/// Order matters: the new project and the start navigation state must exist before the
		/// settings control adds the model and parameters from the XML folder. Every later step
		/// works on that model and the task created from it.
		/// </summary>
		public void MakeProjectAndTaskByOPMXmlFiles(string sCommandLineProjectPath)
		{
			string sPath = sCommandLineProjectPath;
			string sDir = Path.GetDirectoryName(sPath);
			_sPathToApiIOFolder = sDir;

			DoVerbProjNewByParams("Project", "", true, nmLocalClientNetMachineInfo.ciLocalMachinePort);
			ProjTypeCaptionUpdate();
			SwitchEnabledOnTaskStatusChanging();

			// Next state - nmNvgState.nmskeStart
			nmNvgPnlButtonPress(nmNvgState.nmskeStart);

			OptDataIn odiTask; ProjectData projData; AlgSettings xmlAlgSettings;

			if (!LoadTaskXmlFile(sPath, out odiTask, out projData, out xmlAlgSettings))
				return;

			if (!((nmProjSettingsCtl)nmDetailCtl1.ControlByIndex(nmNvgState.nmskeStart)).AddModelAndParamsByXmlApiFiles(sDir, odiTask))
				return;

			// get current multithreading parameters
			int iMaxCPU = nmMultiCPUConsts.iMaxCPUNum;
			// Caps the requested CPU count at the platform maximum.
			if (xmlAlgSettings.CPUCount > iMaxCPU)
				xmlAlgSettings.CPUCount = iMaxCPU;

			// In "pm" mode the loop starts at 1, so a CPUCount of 4 adds three client CPU entries,
			// and 1 or 0 adds none. The IDs are renumbered afterwards.
			if (string.Compare(projData.Mode, "pm", true) == 0)
			{
				// CPUCount and CPUValues
				for (int i = 1; i < xmlAlgSettings.CPUCount; i++)
				{
					var cpudef = new nmProjInfo.nmCPUDef();
					cpudef.connection = lornetroTCPConnectionInfo.CreateDefault();
					cpudef.bUsed = true;
					cpudef.CPUType = nmProjInfo.nmCPUType.nmCPUTypeClient;
					m_ProjInfo._alCPUArr.Add(cpudef);
				}
				m_ProjInfo.ResetCPUDefIds();
			}
			m_ProjInfo.CoresLoadMode = projData.CoresLoadMode;
			// Relies on the model added above being the first in the list.
			var m = m_ProjInfo.Models[0];
			m.ExeRunType = nmFileExeRunType.nmFileExeRunTypeRemote;

			m.ModelTypeGuid = projData.ModelTypeGuid;
			// Each known model type sets the matching caption and description. With no match, the
			// name and description stay as they were.
			if (nmModelTypeGuides.ANSYSModelW32 == projData.ModelTypeGuid)
			{
				m.ModelTypeGuid = nmProjInfo.nmModelTypeGuides.ANSYSModelW32;
				m.Name = nmMUISupport.csModelNewANSYSCaptionW32;
				m.Description = nmMUISupport.cs_sANSYS32Desc;
			}
			else if (nmModelTypeGuides.ANSYSModelW64 == m.ModelTypeGuid)
			{
				m.ModelTypeGuid = nmProjInfo.nmModelTypeGuides.ANSYSModelW64;
				m.Name = nmMUISupport.csModelNewANSYSCaptionW64;
				m.Description = nmMUISupport.cs_sANSYS64Desc;
			}
			else if (nmModelTypeGuides.ANSYSModelL32 == m.ModelTypeGuid)
			{
				m.ModelTypeGuid = nmProjInfo.nmModelTypeGuides.ANSYSModelL32;
				m.Name = nmMUISupport.csModelNewANSYSCaptionL32;
				m.Description = nmMUISupport.cs_sANSYS32Desc;
			}
			else if (nmModelTypeGuides.ANSYSModelL64 == m.ModelTypeGuid)
			{
				m.ModelTypeGuid = nmProjInfo.nmModelTypeGuides.ANSYSModelL64;
				m.Description = nmMUISupport.cs_sANSYS64Desc;
				m.Name = nmMUISupport.csModelNewANSYSCaptionL64;
			}

			// Asks the calculation node for the model's path over UDP, using ports 20022 and 20023
			// and a value of 500. A null answer or an error answer that is not a timeout returns
			// without a message here.
			PathRecordAnswerPacket pak = udpRequestHelper.RecordRequest(m.ModelTypeGuid, m.IP, 20022, 20023, 500);
			if (pak != null && !pak.IsErrorPacket)
			{
				m.LocalPath = pak.FilePath;
			}
			else
			{
				if (pak != null && pak.ErrorCode == nmUDPErrors.ERROR_UDP_ANSWER_TIMEOUT)
				{
					nmMessageBox.ShowError(this,
					                       nmLibErrCodesHelper.getNetwLibErrMsgByCodes(null,
					                                                                   nmNetworkLibErrCodes.ERROR_NWL_COMPLIMANT_WORK_PATHES_NOT_DEFINED,
					                                                                   nmMUISupport.csErrCaptCalcNodeNotDef,
					                                                                   null),
					                       nmMUISupport.csErrCaptCalcNodeNotDef);
				}
				// If error, then a message box is displayed in the udp request eventhandler
				return;
			}

			// The integration project path is quoted so that paths with spaces pass as one
			// installer argument.
			string sAddedParams = " /instl=\"" + projData.IntegrProjPath + "\"";
			var integrInstaller = new iosoPluginCore("TaskByOpmXml");
			integrInstaller.LogFileName = "logIntModule.dat";
			if (!integrInstaller.InstallIntegrationModule(
			 m, projData.IntegrProjPath, sAddedParams, nmMUISupport.cs_sANSYSModelExeFileName, m_ProjInfo.RunConditions.IgnoreSchedule))
			{
				nmMessageBox.ShowError(this, "Cannot install the IOSO integrator for ANSYS.");
				return;
			}

			// Replaces the path from the UDP answer with the model executable next to the
			// integration project. The in.dat and out.dat files below are placed in that same
			// folder.
			m.LocalPath = Path.Combine(Path.GetDirectoryName(projData.IntegrProjPath), nmMUISupport.cs_sANSYSModelExeFileName);

			// The input template starts with the integration project path and a "0" line, then has
			// one line per parameter seeded with its lower bound. This indexes arrAnalysisInputs
			// by the file parameter position, so that array must be at least as long as
			// dfi.Params.
			var sb = new StringBuilder();
			sb.AppendLine(projData.IntegrProjPath);
			sb.AppendLine("0");
			var dfi = m.InFiles[0];
			for (int i = 0; i < dfi.Params.Count; i++)
			{
				AddParamToTemplateByOPMXmlFile(
				 dfi, i, sb,
				 odiTask.arrAnalysisInputs[i].dLower.ToString(),
				 "{0}=\t{1}#\r\n");
			}
			dfi.Name = "in";
			dfi.LocalPath = Path.Combine(Path.GetDirectoryName(m.LocalPath), "in.dat");
			dfi.FileTempate = sb.ToString();

			// Refreshes the cached template lines after the template text changes.
			nmProjInfoHelper.UpdateDataFileInfoLinesCash(dfi);

			// The output template gets a "#out file" header and "0.0" for every parameter.
			sb.Clear();
			sb.AppendLine("#out file");
			dfi = m.OutFiles[0];
			for (int i = 0; i < dfi.Params.Count; i++)
			{
				AddParamToTemplateByOPMXmlFile(
				 dfi, i, sb,
				 "0.0",
				 "{0}=\t{1}#\r\n");
			}
			dfi.Name = "out";
			dfi.LocalPath = Path.Combine(Path.GetDirectoryName(m.LocalPath), "out.dat");
			dfi.FileTempate = sb.ToString();

			nmProjInfoHelper.UpdateDataFileInfoLinesCash(dfi);

			m_ProjInfo.Mode = this.ProjectMode;
			m_ProjInfo.Name = projData.Name;
			m_ProjInfo.Description = projData.Desc;

			// Saving

			m_ProjInfo.ProjFilePath = projData.WorkPath + @"\" + projData.FileName + nmMUISupport.nmMainCtlExtens;

			// AddTaskSettings writes to Tasks.SelectedTask, so the new task must be added and
			// selected before it runs.
			var ti = m_ProjInfo.SharedSynchronizedTask.CreateCopy(false);
			ti.ID = m_ProjInfo.IdNew();
			ti.Name = "Task";
			ti.Description = "";
			m_ProjInfo.Tasks.Add(ti);
			m_ProjInfo.Tasks.Selected = 0;

			m_ProjInfo.SynchronizeModels();
			// відновлюємо PredefinedValue параметрів файли з цими параметрами щоб уніфікувати шаблони
			m_ProjInfo.ResetPredefinedValues(ti, true, false);

			// Defaults are applied first so that the XML values set next override them.
			m_ProjInfo.SetDefaultTaskValues(ti);
			AddTaskSettings(odiTask);
			ti.AccuracyOfConstraintsObjective =
			 xmlAlgSettings.AccuracyOfConstraintsObjective;
			ti.AccuracyOfSolution =
			 xmlAlgSettings.AccuracyOfSolution;
			// The limits are copied, so the task does not share the object with the local
			// settings.
			ti.ExecLimit = xmlAlgSettings.ExecLimit.CreateCopy();
			ti.ParetoPointNumber = xmlAlgSettings.ParetoCount;

			// Graph settings
			ti.GraphSettings = nmProjInfoCls.Default.Task.GraphSettings.GetCopy();
			// Each profile gets its own copy of the task graph settings and is written back to the
			// list.
			for (int i = 0; i < ti._arrResultGUIProfiles.Count; i++)
			{
				var resGUIProf = (ResultGUIProfile)ti._arrResultGUIProfiles[i];
				resGUIProf.GraphSettings = ti.GraphSettings.GetCopy();
				ti._arrResultGUIProfiles[i] = resGUIProf;
			}


			// After the project is refreshed and the change is announced, navigation moves to the
			// calculation process state.
			ProjInfoUpdate();
			FireProjInfoChanged();
			nmNvgPnlButtonPress(nmNvgState.nmskeCalcProcess);
		}


		/// <summary>
		/// View mode builds the project as the other entry point does, but with no model template
		/// work. It then fills the task protocol from the existing history file, moves to the
		/// server queue state, and starts OptAPITimer with odiTask kept in _odiTask.
		/// </summary>
		public void MakeProjectAndTaskByOptAPIXmlFiles(string sFullPathToTaskXmlFile)
		{
			_bIsXMLApiViewMode = true;
			DoVerbViewViewsBarHide();
			string sDir = Path.GetDirectoryName(sFullPathToTaskXmlFile);
			_sPathToApiIOFolder = sDir;

			DoVerbProjNewByParams("Project", "", true, nmLocalClientNetMachineInfo.ciLocalMachinePort);
			ProjTypeCaptionUpdate();
			SwitchEnabledOnTaskStatusChanging();

			// Next state - nmNvgState.nmskeStart
			nmNvgPnlButtonPress(nmNvgState.nmskeStart);

			OptDataIn odiTask; ProjectData projData;

			if (!LoadTaskXmlFile(sFullPathToTaskXmlFile, out odiTask, out projData))
				return;

			if (!((nmProjSettingsCtl)nmDetailCtl1.ControlByIndex(nmNvgState.nmskeStart)).AddModelAndParamsByXmlApiFiles(sDir, odiTask))
				return;
			m_ProjInfo.ProjFilePath = projData.WorkPath + @"\" + projData.FileName + nmMUISupport.nmMainCtlExtens;
			var ti = m_ProjInfo.SharedSynchronizedTask.CreateCopy(false);
			ti.ID = m_ProjInfo.IdNew();
			ti.Name = "Task";
			ti.Description = "";
			m_ProjInfo.Tasks.Add(ti);
			m_ProjInfo.Tasks.Selected = 0;
			m_ProjInfo.SynchronizeModels();
			// Any failure in this block is shown under the task-added caption. The method still
			// continues to the state switch and starts the timer.
			try
			{
				m_ProjInfo.ResetPredefinedValues(ti, true, false);
				m_ProjInfo.SetDefaultTaskValues(ti);
				AddTaskSettings(odiTask);

				// The named mutex serializes access to the history file with any other holder of
				// the same name. It is released and disposed in the finally block.
				var mut = new Mutex(false, "ISO_H_");
				mut.WaitOne();
				try
				{
					// The path is joined by plain concatenation, and GetDirectoryName returns no
					// trailing separator, so the file-name constant must supply one.
					using (var optHistoryFileStream = new FileStream(sDir + nmOptimizerHelper.sTaskHistoryFileName,
					 FileMode.Open, FileAccess.Read, FileShare.None))
					using (var reader = new BinaryReader(optHistoryFileStream))
					{
						int iCaluCnt = 1;
						// Record layout: an Int32 iteration, a Boolean flag, one double per input,
						// then one double per response only when the flag is true. With 3 inputs
						// and 2 responses, a true record is 4+1+24+16=45 bytes and a false one is
						// 29.
						while (reader.BaseStream.Position < reader.BaseStream.Length)
						{
							var cpp = ti.CalcProtocol.AddNew();
							cpp.CallIndex = iCaluCnt;
							cpp.IterationIndex = reader.ReadInt32();
							iCaluCnt++;
							cpp.TaskRefID = ti.ID;
							// The flag is inverted into calculated, where 0 means the response
							// values follow in the file. Otherwise abnormal placeholder values are
							// generated without reading anything.
							int calculated = reader.ReadBoolean() ? 0 : 1;
							cpp.Protocol = new nmProjInfo.nmProtocolPoint();
							cpp.Protocol.bFullCalculatedPoint = true;
							cpp.Protocol.InParams = new Object[odiTask.arrAnalysisInputs.Length];
							for (int i = 0; i < odiTask.arrAnalysisInputs.Length; i++)
							{
								((Object[])cpp.Protocol.InParams)[i] = reader.ReadDouble();
							}
							cpp.Protocol.OutParams = new Object[odiTask.arrAnalysisResponses.Length];
							if (calculated == 0)
							{
								for (int i = 0; i < odiTask.arrAnalysisResponses.Length; i++)
								{
									((Object[])cpp.Protocol.OutParams)[i] = reader.ReadDouble();
								}
							}
							else
							{
								for (int i = 0; i < odiTask.arrAnalysisResponses.Length; i++)
								{
									((Object[])cpp.Protocol.OutParams)[i] = nmMathHelper.GenerateAbnormalValue();
								}
							}
							// The timestamp is taken at load time; the file carries none.
							cpp.Protocol.CalcDateTime = default(DateTime).NowUTC();
						}
					}
					// Stores the length read so far, so later XMLApiWaitDataFile checks report
					// only growth beyond it.
					var fih = new FileInfo(sDir + nmOptimizerHelper.sTaskHistoryFileName);
					_iLastTaskHistoryFileStreamLen = fih.Length;
				}
				catch (Exception exH)
				{
					throw exH;
				}
				finally
				{
					mut.ReleaseMutex();
					mut.Dispose();
				}
				// Renumbers the call and iteration indexes as 1..n in load order, replacing the
				// iteration values read from the file. Three records give 1, 2 and 3.
				for (int i = 0; i < ti.CalcProtocol.Count; i++)
				{
					ti.CalcProtocol[i].IterationIndex = ti.CalcProtocol[i].CallIndex = i + 1;
				}
				// Both counters are set to Count-1, so three points give 2 and an empty file gives
				// -1.
				ti.iEndedIter = ti.iEndedCalcCnt = ti.CalcProtocol.Count - 1;
				// The dynamic Pareto list is rebuilt from the protocol just loaded.
				ti.ParetoDynamicList.Clear(); ti.ParetoDynamicList.Collect();
				ti.GraphSettings = nmProjInfoCls.Default.Task.GraphSettings.GetCopy();
				for (int i = 0; i < ti._arrResultGUIProfiles.Count; i++)
				{
					var resGUIProf = (ResultGUIProfile)ti._arrResultGUIProfiles[i];
					resGUIProf.GraphSettings = ti.GraphSettings.GetCopy();
					ti._arrResultGUIProfiles[i] = resGUIProf;
				}
			}
			catch (Exception ex)
			{
				nmMessageBox.Show(this,
				                  ex.Message,
				                  nmMUISupport.nmTaskSettingCtlTaskAddTaskIsAddedCaptionMsg,
				                  MessageBoxButtons.OK,
				                  MessageBoxIcon.Hand);
			}
			// Next state - состояние после установки параметров задачи
			nmNvgPnlButtonPress(nmNvgState.nmskeServerQueue);
			// Puts the detail view into auto refresh and shows the task as running.
			nmDetailCtl1.OnAfterAutoRefreshModeSwitch(true);
			nmDetailCtl1.SetIsTaskRunStatus(true);
			_odiTask = odiTask;
			OptAPITimer.Enabled = true;

		}
		/// <summary>
		/// True while OptAPITimer runs, which view mode starts once its project is built.
		/// </summary>
		public bool XMLApiProjectLoaded
		{
			get { return OptAPITimer.Enabled; }
		}
		/// <summary>
		/// Rereads the whole history file into a temporary collection and appends only the records
		/// beyond the task's current count. This works only while the file is just appended to. For
		/// example, with 5 points in the task and 8 records in the file, items 5, 6 and 7 are
		/// added. Unlike the initial load, the indexes are kept as read.
		/// </summary>
		private void XMLApiTaskHistoryFileLoad(OptDataIn odiTask)
		{
			try
			{
				var ti = m_ProjInfo.Tasks.SelectedTask;
				int iCaluCnt = 1;
				var calcProtocol = new nmCalcProtocolPointCln();
				using (var optHistoryFileStream = new FileStream(_sPathToApiIOFolder + nmOptimizerHelper.sTaskHistoryFileName,
				 FileMode.Open, FileAccess.Read, FileShare.None))
				using (var reader = new BinaryReader(optHistoryFileStream))
				{
					while (reader.BaseStream.Position < reader.BaseStream.Length)
					{
						var cpp = calcProtocol.AddNew();
						cpp.CallIndex = iCaluCnt;
						cpp.IterationIndex = reader.ReadInt32();
						iCaluCnt++;
						cpp.TaskRefID = ti.ID;
						int calculated = reader.ReadBoolean() ? 0 : 1;
						cpp.Protocol = new nmProjInfo.nmProtocolPoint();
						cpp.Protocol.bFullCalculatedPoint = true;
						cpp.Protocol.InParams = new Object[odiTask.arrAnalysisInputs.Length];
						for (int i = 0; i < odiTask.arrAnalysisInputs.Length; i++)
						{
							((Object[])cpp.Protocol.InParams)[i] = reader.ReadDouble();
						}
						cpp.Protocol.OutParams = new Object[odiTask.arrAnalysisResponses.Length];
						if (calculated == 0)
						{
							for (int i = 0; i < odiTask.arrAnalysisResponses.Length; i++)
							{
								((Object[])cpp.Protocol.OutParams)[i] = reader.ReadDouble();
							}
						}
						else
						{
							for (int i = 0; i < odiTask.arrAnalysisResponses.Length; i++)
							{
								((Object[])cpp.Protocol.OutParams)[i] = nmMathHelper.GenerateAbnormalValue();
							}
						}
						cpp.Protocol.CalcDateTime = default(DateTime).NowUTC();
					}
				}
				Trace.WriteLine(" nmti.CalcProtocol.Count = " + ti.CalcProtocol.Count + "; CalcProtocol.Count = " + calcProtocol.Count);
				for (int i = ti.CalcProtocol.Count; i < calcProtocol.Count; i++)
				{
					var calcPoint = calcProtocol.GetItem(i);
					Trace.WriteLine("добавлена точка i= " + i + "; CallIndex =" + calcPoint.CallIndex + "IterationIndex" + calcPoint.IterationIndex);
					ti.CalcProtocol.Add(calcPoint);
				}
				// Set to the number of records read, which equals the full protocol length after
				// appending.
				ti.iEndedCalcCnt = iCaluCnt - 1;
				ti.ParetoDynamicList.Clear(); ti.ParetoDynamicList.Collect();

			}
			catch (Exception ex)
			{
				// The exception passes to the caller.
				throw ex;
			}
		}
		/// <summary>
		/// Record layout: an Int32 iteration, an Int32 count, then that many Int32 point indexes. A
		/// repeated iteration in the file replaces the stored entry at slot IterationIndex-1. A new
		/// iteration is appended only when it exceeds the current count. For example, with 3
		/// entries and file iterations 1 to 5, iterations 1 to 3 are skipped and 4 and 5 are added.
		/// </summary>
		private void XMLApiParetoHistoryFileLoad()
		{
			try
			{
				var ti = m_ProjInfo.Tasks.SelectedTask;
				var ParetoPointsDic = new Dictionary<int, nmParetoPoint>();
				using (var paretoHistoryFileStream = new FileStream(Path.Combine(_sPathToApiIOFolder, nmOptimizerHelper.sParetoHistoryFileName),
				 FileMode.Open, FileAccess.Read, FileShare.None))
				using (var reader = new BinaryReader(paretoHistoryFileStream))
				{
					while (reader.BaseStream.Position < reader.BaseStream.Length)
					{
						nmParetoPoint pp = new nmParetoPoint();
						pp.IterationIndex = reader.ReadInt32();
						int itemsCnt = reader.ReadInt32();
						pp.PointIndexes = new int[itemsCnt];
						for (int i = 0; i < itemsCnt; i++)
						{
							pp.PointIndexes[i] = reader.ReadInt32();
						}
						if (ParetoPointsDic.ContainsKey(pp.IterationIndex))
						{
							ParetoPointsDic[pp.IterationIndex] = pp;
							ti.ParetoPoints.Set(pp.IterationIndex - 1, pp);
						}
						else
						{
							ParetoPointsDic.Add(pp.IterationIndex, pp);
							if (pp.IterationIndex > ti.ParetoPoints.Count)
								ti.ParetoPoints.Add(pp);
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Returns true only when the file is available and its length is strictly greater than the
		/// old length. The out length is 0 if the wait fails; otherwise it is the current length
		/// even when false is returned. An old length of 100 and a current length of 100 gives
		/// false.
		/// </summary>
		private bool XMLApiWaitDataFile(string filePath, long iLastFileStreamLenOld, out long iLastFileStreamLen)
		{
			iLastFileStreamLen = 0;

			if (!nmWaitFileHelper.WaitFile(filePath, 500, false))
				return false;

			// Check for file change
			var fi = new FileInfo(filePath);
			iLastFileStreamLen = fi.Length;
			if (iLastFileStreamLenOld >= iLastFileStreamLen)
				return false;

			return true;
		}
	}
}
