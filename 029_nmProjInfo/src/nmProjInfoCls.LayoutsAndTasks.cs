/*
 * Holds part of the project class. UILayout is a serializable tree of screen-layout settings.
 * DefaultProject makes sure a working project exists with at least one task, and reads graph,
 * font, agent and viewer settings from INI sections whose names are built by appending suffixes to
 * a parent section. Static fields carry project-wide state. Instance methods delete safe-file
 * folders, recalculate synthetic values, remove tasks, and split the project into new .opm files.
 * Each split saves this project to the new path, reloads that file as a separate object, trims it,
 * copies its safe-file folders, resynchronizes the protocol and saves it again, with notify events
 * frozen throughout.
 */
using nmMUI;
using nmNetworkTools;
using nmOptimizerLib;
using nmShared;
using nmSharedConst;
using iosoLog;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Serialization;
using System.Security.AccessControl;
using System.Collections;

namespace nmProjInfo
{
	public partial class nmProjInfoCls : InmSerializeHelperSite, ISerializable
	{
		/// <summary>
		/// Serializable layout tree. Only the NM branch under Status holds values: three splitter
		/// distances. The other nested classes have no fields yet.
		/// </summary>
		[Serializable]
		public class UILayout
		{
			[Serializable]
			public class ProjectSettingsLayout
			{
			}

			[Serializable]
			public class ParamStudiesLayout
			{
			}

			[Serializable]
			public class TaskSettingsLayout
			{
			}

			[Serializable]
			public class StatusLayout
			{
				[Serializable]
				public class PMLayout
				{
				}

				[Serializable]
				public class NMLayout
				{
					[Serializable]
					public class SelectiveLayout
					{
						/// <summary>
						/// Each NM pane starts with a splitter distance of 50 until a stored layout
						/// replaces it.
						/// </summary>
						public int SplitterDistance = 50;
					}

					[Serializable]
					public class ParamLayout
					{
						public int SplitterDistance = 50;
					}

					[Serializable]
					public class OptimLayout
					{
						public int SplitterDistance = 50;
					}

					public SelectiveLayout Selective = new SelectiveLayout();

					public ParamLayout Param = new ParamLayout();

					public OptimLayout Optim = new OptimLayout();
				}

				public NMLayout NM = new NMLayout();
			}

			[Serializable]
			public class ResultLayout
			{
			}

			[Serializable]
			public class ProtocolLayout
			{
			}

			public StatusLayout Status = new StatusLayout();
		}
		
		public partial class DefaultProject
		{
			/// <summary>
			/// Returns the first task of Project. Returns null when Project is null or has no
			/// tasks.
			/// </summary>
			public nmTaskInfo Task
			{
				get
				{
					if (Project != null && Project.Tasks.Count > 0)
					{
						return Project.Tasks[0];
					}
					return null;
				}
			}

			/// <summary>
			/// Makes sure Project is set and has a task. It uses a new empty project when
			/// ActiveProject is null. Otherwise it copies the active project and cuts that copy
			/// down to a single task.
			/// </summary>
			private void CheckInit()
			{
				if (Project == null)
				{
					if (ActiveProject == null)
					{
						Project = new nmProjInfoCls();
					}
					else
					{
						// Logs a message before taking a copy of the active project.
						AddToLog("Сюда попадать не должно!", false);
						Project = ActiveProject.CreateCopy();
						if (Project.Tasks.Count > 1)
						{
							// Keeps the selected task, or task 0 when none is selected. Every
							// other task is dropped from the copy.
							nmTaskInfo task = ((!Project.Tasks.SelectedExists) ? Project.Tasks[0] : Project.Tasks.SelectedTask);
							Project.Tasks.Clear();
							Project.Tasks.Add(task);
						}
					}
				}
				// Runs whether Project was just created or already existed, so Project always has
				// at least one task afterwards.
				if (Project.Tasks.Count == 0)
				{
					Project.Tasks.AddNew();
				}
			}

			/// <summary>
			/// Every Read in these loaders passes the member's current value as the default. The
			/// stored key is read into the member, and the member's own value is the fallback.
			/// </summary>
			private static void Load(iosoIniFile file, string section, nmLine line)
			{
				line.Type = (nmLineType)file.Read(section, "Type", (int)line.Type);
				line.Size.Width = file.Read(section, "Thickness", line.Size.Width);
				line.Color = file.Read(section, "Color", line.Color);
			}

			private static void Load(iosoIniFile file, string section, nmHistColumn col)
			{
				col.FillType = (nmColumnFillType)file.Read(section, "FillType", (int)col.FillType);
				col.hs = (HatchStyle)file.Read(section, "Pattern", (int)col.hs);
				col.ColumnColor = file.Read(section, "ForeColor", col.ColumnColor);
				// The border line has its own subsection. Section "X" reads its border from
				// "X_Border".
				Load(file, section + "_Border", col.ColumnLine);
			}

			/// <summary>
			/// Starts from the font's current name, size and style. Then it builds a new
			/// System.Drawing.Font and hands it to the wrapper through SetFont.
			/// </summary>
			private static void Load(iosoIniFile file, string section, nmFont nmfnt)
			{
				System.Drawing.Font netFont = nmfnt.GetNetFont();
				string familyName = file.Read(section, "Name", netFont.Name);
				float emSize = file.Read(section, "Size", netFont.Size);
				System.Drawing.FontStyle style = netFont.Style;
				// A null default tells "no Style key" apart from any stored string, so the
				// existing style is kept only when the key is absent.
				string text = file.Read(section, "Style", (string)null);
				if (text != null)
				{
					// The style is rebuilt from Regular using case-sensitive letters. "BI" gives
					// Bold|Italic, "US" gives Underline|Strikeout, and a string with none of B, I,
					// U or S gives Regular.
					style = System.Drawing.FontStyle.Regular;
					if (text.IndexOf('B') >= 0)
					{
						style |= System.Drawing.FontStyle.Bold;
					}
					if (text.IndexOf('I') >= 0)
					{
						style |= System.Drawing.FontStyle.Italic;
					}
					if (text.IndexOf('U') >= 0)
					{
						style |= System.Drawing.FontStyle.Underline;
					}
					if (text.IndexOf('S') >= 0)
					{
						style |= System.Drawing.FontStyle.Strikeout;
					}
				}
				System.Drawing.Font font = new System.Drawing.Font(familyName, emSize, style);
				nmfnt.SetFont(font);
			}

			private static void Load(iosoIniFile file, string section, nmAxisDivisionDigital digit)
			{
				digit.bRenderDig = file.Read(section, "Show", digit.bRenderDig);
				digit.Frequance = file.Read(section, "Frequance", digit.Frequance);
				digit.sFormat = file.Read(section, "Format", digit.sFormat);
				digit.Color = file.Read(section, "Color", digit.Color);
				Load(file, section + "_Font", digit.nmfnt);
			}

			private static void Load(iosoIniFile file, string section, nmDivisionBase divMajor)
			{
				divMajor.bDivRender = file.Read(section, "Show", divMajor.bDivRender);
				Load(file, section + "_Line", divMajor.DivisionLine);
				Load(file, section + "_Digital", divMajor.Digital);
			}

			private static void Load(iosoIniFile file, string section, nmAxisMajorDivision divMajor)
			{
				divMajor.bAutomaticalSetting = file.Read(section, "Auto", divMajor.bAutomaticalSetting);
				divMajor.iAutomaticalDivNum = file.Read(section, "AutoCount", divMajor.iAutomaticalDivNum);
				// The cast selects the nmDivisionBase overload, which loads the shared Show, line
				// and digital settings. Without it the call would resolve to this same method and
				// recurse.
				Load(file, section, (nmDivisionBase)divMajor);
			}

			private static void Load(iosoIniFile file, string section, nmAxisMinorDivision divMinor)
			{
				divMinor.CountByInterval = file.Read(section, "Count", divMinor.CountByInterval);
				// The cast selects the base-class overload, the same as for the major division.
				Load(file, section, (nmDivisionBase)divMinor);
			}

			private static void Load(iosoIniFile file, string section, nmLabelInfo label)
			{
				label.bDrawLabel = file.Read(section, "Show", label.bDrawLabel);
				label.Color = file.Read(section, "Color", label.Color);
				label.CriterShow = (CriterShowType)file.Read(section, "ShowCriteria", (int)label.CriterShow);
				Load(file, section + "_Font", label.nmfnt);
			}

			/// <summary>
			/// Builds nested sections from the axis section. With "G_AxisX" the major tick settings
			/// come from "G_AxisX_TickMarks_Major" and their Show flag from
			/// "G_AxisX_TickMarks_Major_Line".
			/// </summary>
			private static void Load(iosoIniFile file, string section, nmAxis axis)
			{
				axis.ResizingMode = (nmGraphResizingMode)file.Read(section, "ResizingMode", (int)axis.ResizingMode);
				axis.FilterBounds.DrawBound = file.Read(section, "ShowFilterBounds", axis.FilterBounds.DrawBound);
				axis.TaskBounds.DrawBound = file.Read(section, "ShowTaskBounds", axis.TaskBounds.DrawBound);
				Load(file, section + "_Line", axis.GridLineAxis);
				Load(file, section + "_Label", axis.Label);
				// The major and minor render flags are stored under the "_Line" subsections, not
				// the tick-mark sections.
				axis.bRenderLineMajor = file.Read(section + "_TickMarks_Major_Line", "Show", axis.bRenderLineMajor);
				axis.dGridLineMajorStep = file.Read(section + "_TickMarks_Major", "Step", axis.dGridLineMajorStep);
				Load(file, section + "_TickMarks_Major", axis.DivisionMajor);
				Load(file, section + "_TickMarks_Major_Line", axis.GridLineMajor);
				axis.bRenderLineMinor = file.Read(section + "_TickMarks_Minor_Line", "Show", axis.bRenderLineMinor);
				Load(file, section + "_TickMarks_Minor", axis.DivisionMinor);
				Load(file, section + "_TickMarks_Minor_Line", axis.GridLineMinor);
			}

			private static void Load(iosoIniFile file, string section, nmPointMarker marker)
			{
				marker.Used = file.Read(section, "Used", marker.Used);
				marker.Color = file.Read(section, "Color", marker.Color);
				// The symbol is stored as the integer code of a single character and turned back
				// into a one-character string. sMarkSymbol must be non-empty, because its first
				// character supplies the default.
				marker.sMarkSymbol = new string((char)file.Read(section, "Symbol", (int)marker.sMarkSymbol.ToCharArray()[0]), 1);
				Load(file, section + "_Font", marker.MarkerFont);
			}

			/// <summary>
			/// Each marker pair is read from the "_Fore" and "_Back" subsections of one section.
			/// </summary>
			private static void Load(iosoIniFile file, string section, nmPointMarker markerFore, nmPointMarker markerBack)
			{
				Load(file, section + "_Fore", markerFore);
				Load(file, section + "_Back", markerBack);
			}

			public static void LoadHistogram(iosoIniFile file, string section, nmGraphSettings graphSettings)
			{
				graphSettings.bHistAutoRedraw = file.Read(section, "AutoRedraw", graphSettings.bHistAutoRedraw);
				graphSettings.bHistPercent = file.Read(section, "Percentage", graphSettings.bHistPercent);
				nmGraph2 graph = graphSettings.Graph2;
				graph.BackColor = file.Read(section, "BackColor", graph.BackColor);
				graph.iColumnCount = file.Read(section, "NumberOfColumns", graph.iColumnCount);
				Load(file, section + "_ColumnsForPointsPassingThrowTheFilter", graph.ColumnValid);
				Load(file, section + "_ColumnsForPointsNotPassingThrowTheFilter", graph.ColumnInvalid);
				Load(file, section + "_ColumnsForSelectedPoint", graph.ColumnSelected);
				Load(file, section + "_AxisX", graph.Axises.nmaBottom);
				Load(file, section + "_AxisY", graph.Axises.nmaLeft);
				// Only the line settings of the top and right axes are read. The bottom and left
				// axes get the full axis load.
				Load(file, section + "_AxisX2_Line", graph.Axises.nmaTop.GridLineAxis);
				Load(file, section + "_AxisY2_Line", graph.Axises.nmaRight.GridLineAxis);
				Load(file, section + "_Filters_LowerBound_Line", graph.m_nmlLowBound);
				Load(file, section + "_Filters_UpperBound_Line", graph.m_nmlUpperBound);
			}

			public static void LoadXYPlot(iosoIniFile file, string section, nmGraphSettings graphSettings)
			{
				graphSettings.bXYAutoRedraw = file.Read(section, "AutoRedraw", graphSettings.bXYAutoRedraw);
				graphSettings.m_bUseFilters = file.Read(section, "OnlyPassingThrowTheFilter", graphSettings.m_bUseFilters);
				graphSettings.bXYParetoRangeOnly = file.Read(section, "ParetoRangeOnly", graphSettings.bXYParetoRangeOnly);
				graphSettings.bXLog = file.Read(section, "XLog", graphSettings.bXLog);
				graphSettings.bYLog = file.Read(section, "YLog", graphSettings.bYLog);
				nmGraph1 graph = graphSettings.Graph1;
				graph.BackColor = file.Read(section, "BackColor", graph.BackColor);
				Load(file, section + "_SymbolForPointsPassingThrowTheFilter", graph.ptMarkerValid, graph.ptMarkerValid2);
				Load(file, section + "_SymbolForPointsNotPassingThrowTheFilter", graph.ptMarkerInvalid, graph.ptMarkerInvalid2);
				Load(file, section + "_SymbolForParetoPoints", graph.ptMarkerPareto, graph.ptMarkerPareto2);
				Load(file, section + "_SymbolForParetoPointsNotPassingThrowTheFilter", graph.ptMarkerParetoInvalid, graph.ptMarkerParetoInvalid2);
				Load(file, section + "_SymbolForNonCalculatedPoints", graph.ptMarkerNonCalculated, graph.ptMarkerNonCalculated2);
				Load(file, section + "_SymbolForSelectedPoint", graph.ptMarkerSelected, graph.ptMarkerSelected2);
				Load(file, section + "_AxisX", graph.Axises.nmaBottom);
				Load(file, section + "_AxisY", graph.Axises.nmaLeft);
				Load(file, section + "_AxisX2_Line", graph.Axises.nmaTop.GridLineAxis);
				Load(file, section + "_AxisY2_Line", graph.Axises.nmaRight.GridLineAxis);
			}

			public static void LoadObjectives(iosoIniFile file, string section, nmGraphSettings graphSettings)
			{
				nmGraph3 graphCriteriaZoom = graphSettings.GraphCriteriaZoom;
				graphCriteriaZoom.BackColor = file.Read(section, "BackColor", graphCriteriaZoom.BackColor);
				Load(file, section + "_BackColumn", graphCriteriaZoom.ColumnBack);
				Load(file, section + "_ForeColumn", graphCriteriaZoom.ColumnFore);
				Load(file, section + "_FailedColumn", graphCriteriaZoom.ColumnAbnormal);
				// These sections are joined without an underscore. "S_Objectives" gives
				// "S_ObjectivesColumnLabel". The label color and the label font (Name, Size,
				// Style) share that same section.
				graphCriteriaZoom.clrColumnLabelColor = file.Read(section + "ColumnLabel", "Color", graphCriteriaZoom.clrColumnLabelColor);
				Load(file, section + "ColumnLabel", graphCriteriaZoom.nmfColumnLabel);
				graphCriteriaZoom.clrColumnValueLabelColor = file.Read(section + "ColumnValueLabel", "Color", graphCriteriaZoom.clrColumnValueLabelColor);
				Load(file, section + "ColumnValueLabel", graphCriteriaZoom.nmfColumnValueLabel);
				graphCriteriaZoom.clrGraphLabelColor = file.Read(section + "GraphLabel", "Color", graphCriteriaZoom.clrGraphLabelColor);
				Load(file, section + "GraphLabel", graphCriteriaZoom.nmfGraphLabel);
			}

			/// <summary>
			/// Only the background color of the matrix zoom graph is read.
			/// </summary>
			public static void LoadMatrix(iosoIniFile file, string section, nmGraphSettings graphSettings)
			{
				nmGraph2 graphMatrixZoom = graphSettings.GraphMatrixZoom;
				graphMatrixZoom.BackColor = file.Read(section, "BackColor", graphMatrixZoom.BackColor);
			}

			/// <summary>
			/// Reads the current graph type from the given section. Each graph kind then loads from
			/// its own suffix: "S_Histogram", "S_Plot", "S_Objectives" and "S_Matrix".
			/// </summary>
			private static void Load(iosoIniFile file, string section, nmGraphSettings graphSettings)
			{
				graphSettings.grType = (GraphType)file.Read(section, "CurrentType", (int)graphSettings.grType);
				LoadHistogram(file, section + "_Histogram", graphSettings);
				LoadXYPlot(file, section + "_Plot", graphSettings);
				LoadObjectives(file, section + "_Objectives", graphSettings);
				LoadMatrix(file, section + "_Matrix", graphSettings);
			}

			private static void Load(iosoIniFile file, string section, iosoAgentInfo agent)
			{
				agent.Address = file.Read(section, "Address", agent.Address);
				agent.UseLogin = file.Read(section, "UseLogin", agent.UseLogin);
				agent.UseSsl = file.Read(section, "UseSsl", agent.UseSsl);
			}

			private static void Load(iosoIniFile file, string section, iosoResultViewerInfo viewer)
			{
				viewer.Used = file.Read(section, "Used", viewer.Used);
				viewer.ExeName = file.Read(section, "ExeName", viewer.ExeName);
				viewer.ExtName = file.Read(section, "ExtName", viewer.ExtName);
				viewer.ParamString = file.Read(section, "ParamString", viewer.ParamString);
				viewer.Name = file.Read(section, "Name", viewer.Name);
			}
		}

		[NonSerialized]
		public static ConnectionStatusTypes ConnectionStatus = ConnectionStatusTypes.Untested;

		[NonSerialized]
		private static nmProjInfoCls _activeProject = null;

		[NonSerialized]
		private static nmProjInfoCls _oldActiveProject = null;
		
		[NonSerialized]
		public static DefaultProject Default = new DefaultProject();

		public static XmlStorageFlags CurrentXmlStorageFlags = XmlStorageFlags.None;

		[NonSerialized]
		private static bool _ignoreDirty = false;

		[NonSerialized]
		private static DirtyFlags _dirty = DirtyFlags.Clean;

		private static object _lockObjectNotifyEvent = new object();

		private static int _frostNotifyEventCounter = 0;

		[NonSerialized]
		private static iosoLog.nmLog _log = null;

		[NonSerialized]
		private static FileStream _lockedProjFile = null;

		[NonSerialized]
		public static bool ProjClosing = false;

		/// <summary>
		/// Returns true when the folder does not exist or when DeleteSafeFiles reports a positive
		/// result. Otherwise it logs an assert with assertInfo and the path, and returns false.
		/// </summary>
		public bool DeleteSafeFilesStoredDir(string dir, string assertInfo)
		{
			if (!Directory.Exists(dir))
			{
				return true;
			}
			if (nmModelSafeFileInfo.DeleteSafeFiles(dir, 5) > 0)
			{
				return true;
			}
			AddToLogAssert("DeleteSafeFiles. " + assertInfo + ".\r\nPath: " + dir);
			return false;
		}

		/// <summary>
		/// Resolves the stored root folder for the task and labels the assert text with the task
		/// name.
		/// </summary>
		public bool DeleteSafeFilesStoredDir(nmProjInfoCls proj, nmTaskInfo task)
		{
			return DeleteSafeFilesStoredDir(nmModelSafeFileInfo.GetRootDirectoryStoredPath(proj, task), "Task: " + task.Name);
		}

		public bool DeleteSafeFilesStoredDir(nmProjInfoCls proj, nmParametricTask study)
		{
			return DeleteSafeFilesStoredDir(nmModelSafeFileInfo.GetRootDirectoryStoredPath(proj, study), "Study: " + study.Name);
		}

		/// <summary>
		/// Looks up the work root folder with a null project argument, then passes it with
		/// callIndex to the folder-based overload.
		/// </summary>
		public void DeleteSafeFiles(nmTaskInfo task, int callIndex)
		{
			DeleteSafeFiles(nmModelSafeFileInfo.GetRootDirectoryWorkPath(null, task), callIndex);
		}

		public void DeleteSafeFiles(nmParametricTask study, int callIndex)
		{
			DeleteSafeFiles(nmModelSafeFileInfo.GetRootDirectoryWorkPath(null, study), callIndex);
		}

		/// <summary>
		/// Recalculates synthetic values for every task first, then for every parametric study,
		/// passing this project to each.
		/// </summary>
		public void RecalcSyntethics()
		{
			foreach (nmTaskInfo item in (IEnumerable)Tasks)
			{
				item.RecalcSyntethics(this);
			}
			foreach (nmParametricTask paramStudioTask in ParamStudioTasks)
			{
				paramStudioTask.RecalcSyntethics(this);
			}
		}

		/// <summary>
		/// Counts an expression as a formula when any value in _stringIDStorage appears in it as a
		/// substring. An empty storage always gives false. A null expression throws on IndexOf.
		/// </summary>
		public bool isFormula(string expression)
		{
			foreach (KeyValuePair<uint, string> item in _stringIDStorage)
			{
				if (expression.IndexOf(item.Value) >= 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Copies the formula, then sets Type from its content. When pDst and pSrc are the same
		/// object, as in the split methods, only Type is recomputed.
		/// </summary>
		public void CorrectInParamTypeToFormulaParametricStudy(nmInTaskParamInfo pDst, nmInTaskParamInfo pSrc)
		{
			pDst.Formula = pSrc.Formula;
			pDst.Type = ((!isFormula(pDst.Formula)) ? nmInTaskParamType.Value : nmInTaskParamType.Formula);
		}

		public void TaskRemove(nmTaskInfo nmti)
		{
			if (nmti == null)
			{
				return;
			}
			// Protocol entries are marked deleted by task ID before the task leaves the list. The
			// safe files are removed next, and a full protocol update is then requested. A null
			// task is ignored.
			CalcProtocol.MarkAsDeletedByTask(nmti.ID);
			Tasks.Remove(nmti);
			nmModelSafeFileInfo.DeleteSafeFiles(nmti, null);
			bIsProtocolFullUpdateIsRequired = true;
		}

		public iosoProjectDataPoint GenerateDefaultDataPoint()
		{
			return iosoProjectDataPoint.GenerateDefaultDataPoint(this);
		}

		public nmCalcProtocolPoint GenerateDefaultCalcPoint(nmTaskInfo task)
		{
			iosoProjectDataPoint dataPoint = GenerateDefaultDataPoint();
			nmCalcProtocolPoint calcPoint = new nmCalcProtocolPoint();
			// The calc point shares the default data point's protocol. The task's synthetic
			// parameters are then computed into it in place.
			calcPoint.Protocol = dataPoint.Protocol;
			nmTaskParamHelper.CalcTaskSyntheticParamsInPlace(this, task, calcPoint, true);
			return calcPoint;
		}

		/// <summary>
		/// Replaces the shared task's in, out and synthetic parameter lists with copies from
		/// taskBase. It then marks every copied input as Dependent.
		/// </summary>
		public void InitSharedTask(nmTaskInfo taskBase)
		{
			SharedSynchronizedTask.InParams = taskBase.InParams.CreateCopy();
			SharedSynchronizedTask.OutParams = taskBase.OutParams.CreateCopy();
			SharedSynchronizedTask.SyntheticParams = taskBase.SyntheticParams.CreateCopy();
			foreach (nmInTaskParamInfo item in (IEnumerable)SharedSynchronizedTask.InParams)
			{
				item.Type = nmInTaskParamType.Dependent;
			}
		}

		public void SaveNewProjByTask(int taskIndex)
		{
			FreezeNotifyEvents(true);
			try
			{
				// The new file sits next to the project with a one-based task number. For
				// "Proj.opm" and taskIndex 0, the new file is "Proj_Task_1.opm".
				string path = Path.Combine(Path.GetDirectoryName(ProjFilePath), Path.GetFileNameWithoutExtension(ProjFilePath) + "_Task_" + (taskIndex + 1) + ".opm");
				string filePath = nmShared.lornetroPath.CorrectBasePath(path);
				// Any folder already at the corrected base path of the new file is deleted
				// recursively before saving.
				if (Directory.Exists(filePath))
				{
					nmPath.DirectoryDelete(filePath, true);
				}
				// Saving and reloading from the new path gives newProj as a separate object with
				// the same task order. That is why the same taskIndex can address both this
				// project and newProj.
				SaveToBinaryFile(path, false, null, null, false);
				nmProjInfoCls newProj = LoadFromBinaryFile(path);
				newProj.ProjFilePath = path;
				nmTaskInfo srcTask = Tasks[taskIndex];
				nmTaskInfo dstTask = newProj.Tasks[taskIndex];
				newProj.InitSharedTask(dstTask);
				string srcDir = nmModelSafeFileInfo.GetRootDirectoryStoredPath(this, srcTask);
				string dstDir = nmModelSafeFileInfo.GetRootDirectoryStoredPath(newProj, dstTask);
				if (Directory.Exists(srcDir))
				{
					// Copies the task's stored safe files from this project's folder into the new
					// project's folder, when the source exists.
					lornetroExternalManagement.CopyDirectoryRecursively(srcDir, dstDir, true, false, null);
				}
				// Keeps only the chosen task and runs study cleanup. Each study that remains then
				// gets a fresh copy of the shared task, has its input types recomputed, and
				// recalculates its dependents.
				newProj.ClearTasks(taskIndex);
				newProj.ClearParamStudies();
				foreach (nmParametricTask paramStudioTask in newProj.ParamStudioTasks)
				{
					paramStudioTask.Task = newProj.SharedSynchronizedTask.CreateCopy(false);
					foreach (nmInTaskParamInfo inParam in paramStudioTask.Task.InParams)
					{
						newProj.CorrectInParamTypeToFormulaParametricStudy(inParam, inParam);
					}
					paramStudioTask.CalcDependents(newProj);
				}
				newProj.SynchronizeProtocol();
				// A second save writes the trimmed and synchronized state over the first copy.
				newProj.SaveToBinaryFile(path, false, null, null, false);
			}
			finally
			{
				// In finally, so notify events are unfrozen even if saving, loading or copying
				// throws.
				FreezeNotifyEvents(false);
			}
		}

		public void SaveNewProjByStudies()
		{
			FreezeNotifyEvents(true);
			try
			{
				// The studies file is named "<project>_ParamStudies.opm" in the project's folder.
				string path = Path.Combine(Path.GetDirectoryName(ProjFilePath), Path.GetFileNameWithoutExtension(ProjFilePath) + "_ParamStudies.opm");
				string filePath = nmShared.lornetroPath.CorrectBasePath(path);
				if (Directory.Exists(filePath))
				{
					nmPath.DirectoryDelete(filePath, true);
				}
				SaveToBinaryFile(path, false, null, null, false);
				nmProjInfoCls newProj = LoadFromBinaryFile(path);
				newProj.ProjFilePath = path;
				// The shared task starts with an empty synthetic parameter set and has its
				// predefined values reset before the studies copy it.
				newProj.SharedSynchronizedTask.SyntheticParams = new nmSyntheticTaskParamInfoCln();
				newProj.ResetPredefinedValues(newProj.SharedSynchronizedTask, false, true);
				foreach (nmParametricTask paramStudioTask in newProj.ParamStudioTasks)
				{
					paramStudioTask.Task = newProj.SharedSynchronizedTask.CreateCopy(false);
					foreach (nmInTaskParamInfo inParam in paramStudioTask.Task.InParams)
					{
						newProj.CorrectInParamTypeToFormulaParametricStudy(inParam, inParam);
					}
					paramStudioTask.CalcDependents(newProj);
				}
				// Only the parametric safe-file subfolder is copied into the new project's stored
				// root.
				string srcDir = Path.Combine(nmModelSafeFileInfo.GetRootDirectoryStoredPath(this), nmMUISupport.csParametricSafeFilesDirName);
				string dstDir = Path.Combine(nmModelSafeFileInfo.GetRootDirectoryStoredPath(newProj), nmMUISupport.csParametricSafeFilesDirName);
				if (Directory.Exists(srcDir))
				{
					lornetroExternalManagement.CopyDirectoryRecursively(srcDir, dstDir, true, false, null);
				}
				// Called with the default -1, so every task is removed and Selected becomes -1.
				// The studies stay.
				newProj.ClearTasks();
				newProj.SynchronizeProtocol();
				newProj.SaveToBinaryFile(path, false, null, null, false);
			}
			finally
			{
				FreezeNotifyEvents(false);
			}
		}

		/// <summary>
		/// Walks backwards so RemoveAt never shifts an index still to be visited. With 3 tasks and
		/// taskIndexIgnore 1, indexes 2 and 0 are removed, the old task 1 becomes index 0, and
		/// Selected is set to 0.
		/// </summary>
		private void ClearTasks(int taskIndexIgnore = -1)
		{
			for (int i = Tasks.Count - 1; i >= 0; i--)
			{
				if (i != taskIndexIgnore)
				{
					// Results are cleared through this project before each task is removed.
					Tasks[i].ClearCalcResults(this);
					Tasks.RemoveAt(i);
				}
			}
			Tasks.Selected = ((Tasks.Count > 0) ? 0 : (-1));
		}

		/// <summary>
		/// Clears results of every study not skipped by index. Studies whose ID lies in the top
		/// four uint values (uint.MaxValue - 3 through uint.MaxValue) stay in the list, and all
		/// others are removed.
		/// </summary>
		private void ClearParamStudies(int studyIndexIgnore = -1)
		{
			for (int i = ParamStudioTasks.Count - 1; i >= 0; i--)
			{
				if (i != studyIndexIgnore)
				{
					nmParametricTask study = ParamStudioTasks[i];
					study.ClearCalcResults(this);
					uint id = study.ID;
					if (id < 4294967292u || id > 4294967295u)
					{
						ParamStudioTasks.RemoveAt(i);
					}
				}
			}
			// After removal, the required studies are added if needed. If the current study ID no
			// longer resolves, the current study is set to ID uint.MaxValue.
			AddRequiredParametricStudiesIfNeed();
			if (GetParametricStudy(idCurrentParamTask, false) == null)
			{
				SetCurrentParametricStudy(4294967295u);
			}
		}
	}
}
