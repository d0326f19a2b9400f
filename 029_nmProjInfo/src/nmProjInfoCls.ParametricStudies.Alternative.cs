/*
 * Manages the project's list of parametric studies and orders the models around loop elements.
 * Studies live in ParamStudioTasks. Selecting a study assigns the project-level grid settings,
 * graph settings, protocol, filter and value definitions from that study. The reserved studies
 * (default, recalculation, selective, all points) are found by fixed IDs and are created on demand
 * at fixed places in the list. For a loop element, models reachable through its loop-back links
 * are classified by walking transfer chains and are ordered via NextModelLevelCln. The results
 * decide which parameters, files and models may not become a new loop-back destination. AddModel
 * registers a model with its connection and process settings after checking for a duplicate local
 * path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Xml.Linq;
using System.Xml.Serialization;
using nmShared;
using nmWinControls;
using nmOptimizer;

namespace nmProjInfo
{
    public partial class nmProjInfoCls : InmSerializeHelperSite
	{
		#region Helpers

		/// <summary>
		/// Makes the given object the default study. A mismatched ID or name is logged and then
		/// overwritten, and the project-level settings fields are assigned from the study. Unlike
		/// SetCurrentParametricStudy, it leaves idCurrentParamTask, the dirty flags and
		/// notifications untouched.
		/// </summary>
		public nmParametricTask AssignParametricStudy_Default(nmParametricTask study, bool setToList = false)
		{
			AddToLogAssertIf($"AssignParametricStudy_Default. Что-то не совпадает: ID должно быть {IdParamStudio} (передано {study.ID}), а имя - {"Default study"} (передано {study.Name}).", IdParamStudio != study.ID || "Default study" != study.Name);
			study.ID = IdParamStudio; study.Name = "Default study";

			GridSettings.ParamStudies = study.ParamStudies;
			ParamStudioGraphSettings = study.ParamStudioGraphSettings;
			ParamStudioProtocol = study.ParamStudioProtocol;
			ParamStudioProtocolFilter = study.ParamStudioProtocolFilter;
			pvdValsDefList = study.pvdValsDefList;

			// With setToList, this instance replaces the default study's slot in the list. If no
			// default exists, one is created first and then overwritten. Nothing changes when the
			// list already holds this very object.
			if (setToList)
			{
				var currStudy = GetParametricStudy_Default(true);
				if (!object.ReferenceEquals(currStudy, study)) ParamStudioTasks[ParamStudioTasks.IndexOf(currStudy)] = study;
			}

			return study;
		}

		/// <summary>
		/// Looks a study up by name, ignoring case. On a miss with createIfNotFound, the reserved
		/// names are compared case-sensitively, so a missing "default study" falls through to
		/// AddNewParametricStudy and gets a fresh ID instead of the reserved one. Without
		/// createIfNotFound, a miss is logged when assert is set and null is returned.
		/// </summary>
		public nmParametricTask GetParametricStudy(string name, bool createIfNotFound = true, bool assert = true)
		{
			var findedStudy = ParamStudioTasks.Find(new Predicate<nmParametricTask>((pst) => { return name.Equals(pst.Name, StringComparison.InvariantCultureIgnoreCase); }));
			if (findedStudy == null)
			{
				if (createIfNotFound)
				{
					if (name.Equals("Default study"))
					{
						AddToLogAssertIf("Default parametric study not found. This is error. Maybe lost data. Empty parametric study will be created.", assert);
						return AddParametricStudy_Default();
					}
					if (name.Equals("Recalculation"))
					{
						AddToLogAssertIf("Recalculation parametric study not found. This is error. Maybe lost data. Empty parametric study will be created.", assert);
						return AddEmptyParametricStudy_Recalc();
					}
					if (name.Equals("Selective calculation"))
					{
						AddToLogAssertIf("Selective parametric study not found. This is error. Maybe lost data. Empty parametric study will be created.", assert);
						return AddEmptyParametricStudy_Selective();
					}
					if (name.Equals("All"))
					{
						AddToLogAssertIf("Parametric study for all points not found. This is error. Maybe lost data. Empty parametric study will be created.", assert);
						return AddEmptyParametricStudy_AllPoints();
					}
					// Any other name becomes an ordinary study with a newly generated ID.
					return AddNewParametricStudy(name);
				}
				else AddToLogAssertIf("Parametric study not found, name = " + name, assert);
			}

			return findedStudy;
		}

		/// <summary>
		/// Looks a study up by ID. A miss returns null and, when assert is set, writes the same
		/// message to the log in English and in Russian.
		/// </summary>
		public nmParametricTask GetParametricStudy(uint id, bool assert = true)
		{
			var findedStudy = ParamStudioTasks.Find(new Predicate<nmParametricTask>((pst) => { return id == pst.ID; }));
			if (findedStudy == null && assert)
			{
AddToLog("Parametric study not found, id = " + id.ToString());
AddToLog("Не найдено указанное параметрическое задание: " + id.ToString());
			}
			return findedStudy;
		}

		/// <summary>
		/// Returns the study whose ID is idCurrentParamTask. If it has vanished, the default study
		/// (created if absent) is made current through SetCurrentParametricStudy, so the project
		/// fields and the notification follow it.
		/// </summary>
		public nmParametricTask GetCurrentParametricStudy()
		{
			var findedStudy = GetParametricStudy(idCurrentParamTask, true);
			if (findedStudy == null)
			{
AddToLogAssertIf("Не найдено текущее параметрическое задание: " + idCurrentParamTask.ToString() + ".\r\nОно будет подменено заданием по умолчанию.", true);
				SetCurrentParametricStudy(findedStudy = GetParametricStudy_Default(true));
			}
			return findedStudy;
		}
		
	    /// <summary>
	    /// Maps a 1-based row of the all-points protocol back to its source study and row, as
	    /// recorded by SetCurrentParametricStudy. It returns null for a row with no entry, such as
	    /// 0, and for every row once the all-points study has been left, because the map is cleared
	    /// then.
	    /// </summary>
	    public ParametricStudyPointSource GetParametricStudyPointSource(int callIndex)
	    {
	        if(!_mapParametricStudyAllPoints.ContainsKey(callIndex))
	            return null;
	        
	        return _mapParametricStudyAllPoints[callIndex];
	    }

        /// <summary>
        /// Makes the study current; null is ignored. The project-level fields are then assigned
        /// from the study, the protocol dirty flag is set and StudySelectedIndexChanged is raised.
        /// </summary>
        public void SetCurrentParametricStudy(nmParametricTask study)
		{
			if (study == null) return;

			// Entering or leaving the all-points study discards its protocol and the row map. That
			// protocol is rebuilt below on every entry, even when the all-points study is already
			// current.
			if ((IdParamStudioAllPoints == idCurrentParamTask) || (IdParamStudioAllPoints == study.ID))
			{
				this.GetParametricStudy_AllPoints().ParamStudioProtocol.Clear();
			    _mapParametricStudyAllPoints.Clear();
			}
			// Rebuild step: every other study contributes the points that report no abnormal state
			// and are fully calculated, in list order and then row order.
			if (IdParamStudioAllPoints == study.ID)
			{
				foreach (var s in ParamStudioTasks)
				{
					if (IdParamStudioAllPoints != s.ID)
					{
						for (int i = 0; i < s.ParamStudioProtocol.Count; i++)
						{
							var point = s.ParamStudioProtocol[i];
							// Runs before bFullCalculatedPoint is read, so the test below sees the
							// value this call leaves.
							point.IsFullCalculatedPointUpdate();
							if (nmProtocolPoint.ePointAbnormalState.NoAbnormal == point.IsAbnormal() && point.bFullCalculatedPoint)
							{
							    study.ParamStudioProtocol.Add(point);
							    // The key is the new 1-based row (Count right after Add); the
							    // value holds the source study ID and its 1-based row. For
							    // example, a study's third point becoming the first row maps 1 to
							    // (that study's ID, 3).
							    _mapParametricStudyAllPoints.Add(study.ParamStudioProtocol.Count, new ParametricStudyPointSource(s.ID, i+1));
							}
						}
					}
				}
			}

			idCurrentParamTask = study.ID;
			GridSettings.ParamStudies = study.ParamStudies;
			ParamStudioGraphSettings = study.ParamStudioGraphSettings;
			ParamStudioProtocol = study.ParamStudioProtocol;
			ParamStudioProtocolFilter = study.ParamStudioProtocolFilter;
			pvdValsDefList = study.pvdValsDefList;

			Dirty |= DirtyFlags.ParamProtocol;

			RaiseNotify(this, NotifyCodes.StudySelectedIndexChanged, null);
		}

		/// <summary>
		/// Selects by ID. An unknown ID is logged, leaves the current study unchanged and returns
		/// null.
		/// </summary>
		public nmParametricTask SetCurrentParametricStudy(uint id)
		{
			var study = GetParametricStudy(id, true);
			SetCurrentParametricStudy(study);
			return study;
		}

		/// <summary>
		/// Returns the study with this name (matched case-insensitively) after clearing only its
		/// protocol, or creates a new study. Any exception is logged and yields null.
		/// </summary>
		public nmParametricTask AddEmptyParametricStudy(string name)
		{
			try
			{
				for (int i = 0; i < ParamStudioTasks.Count; i++)
				{
					if (name.Equals(ParamStudioTasks[i].Name, StringComparison.InvariantCultureIgnoreCase))
					{
						var foundedStudy = ParamStudioTasks[i];
						foundedStudy.ParamStudioProtocol.Clear();
						return foundedStudy;
					}
				}
				return AddNewParametricStudy(name);
			}
			catch (Exception e)
			{
AddToLog("mniRecalcPoint_Click - " + e.Message + "\r\n" + e.StackTrace);
				return null;
			}
		}
		/// <summary>
		/// The AddEmptyParametricStudy_* methods create the reserved studies with their fixed IDs;
		/// AddNewParametricStudy then places them in the list according to that ID.
		/// </summary>
		public nmParametricTask AddEmptyParametricStudy_Recalc()
		{
			return AddNewParametricStudy("Recalculation", predefinedID: IdParamStudioRecalculation);
		}
		public nmParametricTask AddEmptyParametricStudy_Selective()
		{
			return AddNewParametricStudy("Selective calculation", predefinedID: IdParamStudioSelective);
		}
		public nmParametricTask AddEmptyParametricStudy_AllPoints()
		{
			return AddNewParametricStudy("All", predefinedID: IdParamStudioAllPoints);
		}
		/// <summary>
		/// The GetParametricStudy_* methods look up reserved studies by fixed ID without logging a
		/// miss, and create them when createIfNotFound is set.
		/// </summary>
		public nmParametricTask GetParametricStudy_Recalc(bool createIfNotFound = true)
		{
			var study_recalc = GetParametricStudy(IdParamStudioRecalculation, false);
			if (null == study_recalc && createIfNotFound) study_recalc = AddEmptyParametricStudy_Recalc();
			return study_recalc;
		}
		public nmParametricTask GetParametricStudy_Selective(bool createIfNotFound = true)
		{
			var study_selective = GetParametricStudy(IdParamStudioSelective, false);
			if (null == study_selective && createIfNotFound) study_selective = AddEmptyParametricStudy_Selective();
			return study_selective;
		}
		public nmParametricTask GetParametricStudy_AllPoints(bool createIfNotFound = true)
		{
			var study_allPoints = GetParametricStudy(IdParamStudioAllPoints, false);
			if (null == study_allPoints && createIfNotFound) study_allPoints = AddEmptyParametricStudy_AllPoints();
			return study_allPoints;
		}
		public nmParametricTask GetParametricStudy_Default(bool createIfNotFound = true)
		{
			var study_default = GetParametricStudy(IdParamStudio, false);
			if (null == study_default && createIfNotFound) study_default = AddParametricStudy_Default();
			return study_default;
		}

		/// <summary>
		/// Fresh study IDs are IdNew() offset by IdParamStudioTaskBase.
		/// </summary>
		public uint IdNewForParametricStudy()
		{
			return IdParamStudioTaskBase + IdNew();
		}

		/// <summary>
		/// Creates a study, places it in ParamStudioTasks and marks the protocol dirty. A
		/// predefinedID of 0 means a fresh ID. Graph settings are always copied from the default
		/// project. Without baseProtocol the other settings start empty. With baseProtocol, the
		/// grid settings and filter are copied from the current project-level ones and the given
		/// protocol becomes the study's protocol. valsDefs is stored as passed, possibly null.
		/// </summary>
		public nmParametricTask AddNewParametricStudy(string name, nmProtocolPointCln baseProtocol = null, List<PrmValueDef[]> valsDefs = null, uint predefinedID = 0)
		{
			var newParametricTask = new nmParametricTask() { Name = name, ID = (predefinedID > 0) ? (predefinedID) : IdNewForParametricStudy() };
			if (null == baseProtocol)
			{
				newParametricTask.ParamStudies           = new nmGridProtocolStoredSettings();
				newParametricTask.ParamStudioGraphSettings = Default.Project.ParamStudioGraphSettings.GetCopy();
				newParametricTask.ParamStudioProtocol      = new nmProtocolPointCln();
				newParametricTask.ParamStudioProtocolFilter = new nmFilter();
			}
			else
			{
				newParametricTask.ParamStudies = GridSettings.ParamStudies.CreateCopy();
				newParametricTask.ParamStudioGraphSettings = Default.Project.ParamStudioGraphSettings.GetCopy();
				newParametricTask.ParamStudioProtocol = baseProtocol;
				newParametricTask.ParamStudioProtocolFilter = ParamStudioProtocolFilter.CreateCopy();
			}
			newParametricTask.pvdValsDefList = valsDefs;

			int indexDefault   = -1;
			int indexRecalc    = -1;
			int indexSelective = -1;
			int indexAllPoints = -1;
			// Finds the reserved studies by their ID's offset from IdParamStudio, cast to long so
			// that lower IDs give a negative offset instead of wrapping. Per the log texts, offset
			// 3 is the default study, 2 recalculation, 1 selective and 0 all points; any other
			// offset matches none.
			for (int i = 0; i < ParamStudioTasks.Count; ++i)
			{
				switch ((long)ParamStudioTasks[i].ID - IdParamStudio + 3)
				{
				case 3: indexDefault = i; break;
				case 2: indexRecalc = i; break;
				case 1: indexSelective = i; break;
				case 0: indexAllPoints = i; break;
				}
			}

			// Placement rules: the default study goes first, selective right after the default,
			// recalculation right after selective (or after the default), all points at the end,
			// and other studies just before all points. For example, with [Default, Selective,
			// All] a recalculation study goes to index 2 and a later user study to index 3. When a
			// reserved study already exists, the duplicate is logged and then appended.
			int insertIndex = -1;
			switch ((long)newParametricTask.ID - IdParamStudio + 3)
			{
			case 3:
				if      (indexDefault   >= 0) AddToLogAssertIf("AddNewParametricStudy. Задание по умолчанию уже есть на позиции: " + indexDefault.ToString(), true);
				else if (ParamStudioTasks.Count != 0) insertIndex = 0;
				else                          ;
				break;
			case 2:
				if      (indexRecalc    >= 0) AddToLogAssertIf("AddNewParametricStudy. Задание на пересчет точки уже есть на позиции: " + indexRecalc.ToString(), true);
				else
				{
					if (indexSelective < 0) indexSelective = indexDefault;
					// An anchor that is the last item means appending; no anchor in a non-empty
					// list means the front.
					if      (indexSelective >= 0 && indexSelective != ParamStudioTasks.Count - 1) insertIndex = indexSelective + 1;
					else if (indexSelective < 0  && ParamStudioTasks.Count > 0) insertIndex = 0;
					else                        ;
				}
				break;
			case 1:
				if      (indexSelective >= 0) AddToLogAssertIf("AddNewParametricStudy. Задание на выборочный расчет уже есть на позиции: " + indexSelective.ToString(), true);
				else if (indexDefault   >= 0 && indexDefault != ParamStudioTasks.Count - 1) insertIndex = indexDefault + 1;
				else if (indexDefault   < 0  && ParamStudioTasks.Count > 0) insertIndex = 0;
				else                          ;
				break;
			case 0:
				if      (indexAllPoints  >= 0)
					AddToLogAssertIf("AddNewParametricStudy. Обобщающее задание уже есть на позиции: " + indexAllPoints.ToString(), true);
				else                            ;
				break;
			// Ordinary studies go in front of the all-points study. When it is absent or sits at
			// index 0, they are appended.
			default:
				if (ParamStudioTasks.Count > 0 && indexAllPoints > 0)
					insertIndex = indexAllPoints;
				break;
			}
			if (-1 == insertIndex)
				ParamStudioTasks.Add(newParametricTask);
			else
				ParamStudioTasks.Insert(insertIndex, newParametricTask);

			Dirty |= DirtyFlags.ParamProtocol;

			return newParametricTask;
		}

        #region CollectLoopModels

        /// <summary>
        /// Decides whether model m belongs to the loop by walking its inputs upstream. It returns
        /// -1 when a chain reaches loopElem, 1 when it reaches a known loop model or a loop-back
        /// anchor, and 0 when no input decides. The first input with a non-zero answer wins, and m
        /// is recorded in loopModels or notLoopModels to match. The two dictionaries keep earlier
        /// answers; force skips that lookup, so an anchor already in loopModels still has its
        /// inputs walked.
        /// </summary>
        private int CheckModelLoopbackTranferChains(nmModelInfo loopElem, nmModelInfo m, Dictionary<uint, nmModelInfo> loopBackAncorModels,
			Dictionary<uint, nmModelInfo> loopModels, Dictionary<uint, nmModelInfo> notLoopModels, bool force = false)
		{
			// Reaching the loop element itself ends the chain with -1.
			if (object.ReferenceEquals(m, loopElem))
			{
				if (!notLoopModels.ContainsKey(m.ID))
				{
					notLoopModels.Add(m.ID, m);
				}
				return -1;
			}
			if (false == force)
			{
				if (loopModels.ContainsKey(m.ID))
				{
					return 1;
				}
				else if (notLoopModels.ContainsKey(m.ID))
				{
					return 0;
				}
			}

			// A transfer file points straight at a source model; for a parameter, the transfer
			// chain is followed first.
			foreach (nmDataFileInfo inf in m.InFiles)
			{
				if (null != inf.nmdfiTransferFile)
				{
					nmModelInfo m4 = IdToModel(inf.nmdfiTransferFile.ID);
					int res4 = CheckModelLoopbackTranferChains(loopElem, m4, loopBackAncorModels, loopModels, notLoopModels);
					if (-1 == res4)
					{
						if (!notLoopModels.ContainsKey(m.ID))
						{
							notLoopModels.Add(m.ID, m);
						}
						return -1;
					}
					else if (1 == res4)
					{
						if (!loopModels.ContainsKey(m.ID))
						{
							loopModels.Add(m.ID, m);
						}
						return 1;
					}
					else
					{
						continue;
					}
				}
				else
				{
					foreach (nmFileParamInfo pr in inf.Params)
					{
						if (nmFileParamType.Transfer == pr.Type)
						{
							uint parID = pr.RefID;
							// Follows transfer-to-transfer links through getTransferSource until
							// it meets a non-transfer source or a null result. The model owning
							// that source then decides: it is checked first against the anchors
							// and otherwise recursively. A 0 there ends this chain and moves on to
							// the next parameter.
							while (true)
							{
								nmFileParamInfo pri = getTransferSource(parID);
								if (null == pri) break;
								nmModelInfo m4 = IdToModel(pri.ID);
								if (object.ReferenceEquals(m4, loopElem))
								{
									if (!notLoopModels.ContainsKey(m.ID))
									{
										notLoopModels.Add(m.ID, m);
									}
									return -1;
								}

								if (nmFileParamType.Transfer != pri.Type)
								{
									if (loopBackAncorModels.ContainsKey(m4.ID))
									{
										if (!loopModels.ContainsKey(m.ID))
										{
											loopModels.Add(m.ID, m);
										}
										return 1;
									}
									int res4 = CheckModelLoopbackTranferChains(loopElem, m4, loopBackAncorModels, loopModels, notLoopModels);
									if (-1 == res4)
									{
										if (!notLoopModels.ContainsKey(m.ID))
										{
											notLoopModels.Add(m.ID, m);
										}
										return -1;
									}
									else if (1 == res4)
									{
										if (!loopModels.ContainsKey(m.ID))
										{
											loopModels.Add(m.ID, m);
										}
										return 1;
									}
									else
									{
										break;
									}
								}
								else
								{
									parID = pri.RefID;
								}
							}
						}
					}
				}
			}

			// No input decided, so m counts as outside the loop.
			notLoopModels.Add(m.ID, m);

			return 0;
		}

		/// <summary>
		/// Anchors are the models owning the targets of loopElem's loop-back links; with none, the
		/// result is empty. Anchors are added as loop models and walked with force. Then the models
		/// feeding loopElem through its first input file's transfer parameters and through its
		/// transfer files are classified. The loop models' IDs are stored on loopElem, and the set
		/// is returned in SortModels order.
		/// </summary>
		private Dictionary<uint, nmModelInfo> CollectLoopModelsInternal(nmModelInfo loopElem)
		{
			// Works on the instance held in Models for this ID, so the stored LoopModels lands on
			// the project's own object.
			loopElem = Models[loopElem.ID];

			Dictionary<uint, nmModelInfo> loopModels = new Dictionary<uint, nmModelInfo>();
			Dictionary<uint, nmModelInfo> notLoopModels = new Dictionary<uint, nmModelInfo>();
			Dictionary<uint, nmModelInfo> loopBackAncorModels = new Dictionary<uint, nmModelInfo>();

			AppendLoopBackAncorModels(loopBackAncorModels, loopElem.LoopBackTransferParams);
			AppendLoopBackAncorModels(loopBackAncorModels, loopElem.LoopBackTransferFiles);

			if (loopBackAncorModels.Count == 0) return loopModels;

			foreach (KeyValuePair<uint, nmModelInfo> pr in loopBackAncorModels)
			{
				loopModels.Add(pr.Key, pr.Value);
			}
			foreach (KeyValuePair<uint, nmModelInfo> pr in loopBackAncorModels)
			{
				CheckModelLoopbackTranferChains(loopElem, pr.Value, loopBackAncorModels, loopModels, notLoopModels, true);
			}

			foreach (nmFileParamInfo pr in loopElem.InFiles[0].Params)
			{
				if (pr.Type == nmFileParamType.Transfer)
				{
					CheckModelLoopbackTranferChains(loopElem, IdToModel(pr.RefID), loopBackAncorModels, loopModels, notLoopModels);
				}
			}
			foreach (nmDataFileInfo inf in loopElem.InFiles)
			{
				if (null != inf.nmdfiTransferFile)
				{
					CheckModelLoopbackTranferChains(loopElem, IdToModel(inf.nmdfiTransferFile.ID), loopBackAncorModels, loopModels, notLoopModels);
				}
			}

			loopElem.LoopModels = new HashSet<uint>(loopModels.Keys);

			return SortModels(loopModels);
		}

		/// <summary>
		/// Runs collection under lockObject_CollectLoopModels, then refills loopElem.LoopModels
		/// with the result's keys under a lock on that set. SortModels takes the same kind of lock
		/// when it reads a loop's LoopModels.
		/// </summary>
		public Dictionary<uint, nmModelInfo> CollectLoopModels(nmModelInfo loopElem)
		{
			lock(lockObject_CollectLoopModels)
			{
				var res = CollectLoopModelsInternal(loopElem);
				lock(loopElem.LoopModels)
				{
					loopElem.LoopModels.Clear();
					foreach(KeyValuePair<uint, nmModelInfo> kvp in res)
					{
						loopElem.LoopModels.Add(kvp.Key);
					}
				}
				return res;
			}
		}

		/// <summary>
		/// Orders the given models by asking NextModelLevelCln for each next level, given all
		/// levels before it. Within a level, loop-type models come before the others. Models
		/// outside the dictionary are skipped but still count as placed. The walk stops on a null
		/// or empty level, or once the placed count exceeds Models.Count, which is logged as an
		/// error.
		/// </summary>
		public Dictionary<uint, nmModelInfo> SortModels(Dictionary<uint, nmModelInfo> models)
		{
			List<nmModelInfo> allSorted = new List<nmModelInfo>();
			{
				nmModelInfoCln prevCln = new nmModelInfoCln();
				for (; ; )
				{
					nmModelInfoCln cln = NextModelLevelCln(this, prevCln);
					if (null != cln && cln.Count > 0)
					{
						foreach (nmModelInfo m in cln)
						{
							if (models.ContainsKey(m.ID) && nmModelTypeGuides.Loop == m.ModelTypeGuid)
							{
								allSorted.Add(m);
							}
						}
						foreach (nmModelInfo m in cln)
						{
							if (models.ContainsKey(m.ID) && nmModelTypeGuides.Loop != m.ModelTypeGuid)
							{
								allSorted.Add(m);
							}
						}

						prevCln.AddRange(cln);
					}
					else break;
					if (prevCln.Count > Models.Count)
					{
						AddToLog("ERROR! SortLoopModels: cln.Count > Models.Count");
						break;
					}
				}
			}

			Dictionary<uint, nmModelInfo> sort = new Dictionary<uint, nmModelInfo>();
			// Next, the last loop model in that order (isLoop) regroups the list. Models before
			// the first of its members or itself stay in front, then come its LoopModels (taken
			// from Models in the set's order), then the loop model, then the rest. For example,
			// [A, L, B, C, D] with L.LoopModels = {B, C} gives A, B, C, L, D. Only that one loop
			// is regrouped.
			for (var i = allSorted.Count - 1; i >= 0; i--)
			{
				nmModelInfo m = allSorted[i];
				if (m.isLoop)
				{
					List<nmModelInfo> before = new List<nmModelInfo>();
					List<nmModelInfo> after = new List<nmModelInfo>();
					bool isAfter = false;
					for (int j = 0; j < allSorted.Count; ++j)
					{
						nmModelInfo mj = allSorted[j];
						if (m.LoopModels.Contains(mj.ID) || m.ID == mj.ID)
						{
							isAfter = true;
						}
						else if (isAfter)
						{
							after.Add(mj);
						}
						else
						{
							before.Add(mj);
						}
					}
					foreach (var model in before)
					{
						sort.Add(model.ID, model);
					}
					lock(m.LoopModels)
					{
						foreach (var id in m.LoopModels)
						{
							var model = Models[id];
							sort.Add(model.ID, model);
						}
					}
					sort.Add(m.ID, m);
					foreach (var model in after)
					{
						sort.Add(model.ID, model);
					}

					return sort;
				}
			}
			// With no loop model, the level order is returned unchanged.
			foreach (var m in allSorted)
			{
				sort.Add(m.ID, m);
			}
			return sort;
		}

		/// <summary>
		/// Builds a dictionary from the collection, where a duplicate ID throws from Add. Zero or
		/// one model is returned without sorting.
		/// </summary>
		public Dictionary<uint, nmModelInfo> SortModels(nmModelInfoCln models)
		{
			Dictionary<uint, nmModelInfo> modelsDict = new Dictionary<uint, nmModelInfo>();
			foreach (var m in models)
			{
				modelsDict.Add(m.ID, m);
			}

			if (modelsDict.Count <= 1)
			{
				return modelsDict;
			}

			return SortModels(modelsDict);
		}

		/// <summary>
		/// Sorts every model in the project.
		/// </summary>
		public Dictionary<uint, nmModelInfo> SortModels()
		{
			return SortModels(Models);
		}

		/// <summary>
		/// Adds the model owning each non-zero target of the given loop-back links (IdToModel on
		/// the pair's value), once per model.
		/// </summary>
		private void AppendLoopBackAncorModels(Dictionary<uint, nmModelInfo> loopBackAncorModels,
			Dictionary<uint, uint> loopBackTransfers)
		{
			foreach (KeyValuePair<uint, uint> pr in loopBackTransfers)
			{
				uint id2 = pr.Value;
				if (0 != id2)
				{
					nmModelInfo m2 = IdToModel(id2);
					if (!loopBackAncorModels.ContainsKey(m2.ID))
					{
						loopBackAncorModels.Add(m2.ID, m2);
					}
				}
			}
		}

		/// <summary>
		/// Returns one more than the highest Port among the other loop-type models, with a minimum
		/// of 1. loopElem itself is skipped, so renumbering it ignores its own port. For example,
		/// other loops on ports 1 and 3 give 4.
		/// </summary>
		public int NewLoopIndex(nmModelInfo loopElem)
		{
			int index = 1;
			foreach (nmModelInfo m2 in Models)
			{
				if (nmModelTypeGuides.Loop != m2.ModelTypeGuid) continue;
				if (object.ReferenceEquals(loopElem, m2)) continue;
				if (m2.Port >= index)
				{
					index = m2.Port + 1;
				}
			}

			return index;
		}

		/// <summary>
		/// The FindInParents overloads tell whether idSearch is the element itself or lies upstream
		/// of it. A transfer parameter continues into the whole model that IdToModel finds for its
		/// RefID. A file checks its transfer file's model and its parameters, and a model checks
		/// its input files.
		/// </summary>
		private bool FindInParents(uint idSearch, nmFileParamInfo p)
		{
			if (p.ID == idSearch)
			{
				return true;
			}
			if (p.Type != nmFileParamType.Transfer)
			{
				return false;
			}
			return FindInParents(idSearch, IdToModel(p.RefID));
		}
		private bool FindInParents(uint idSearch, nmDataFileInfo f)
		{
			if (f.ID == idSearch)
			{
				return true;
			}
			if ((null != f.nmdfiTransferFile) && FindInParents(idSearch, IdToModel(f.nmdfiTransferFile.ID)))
			{
				return true;
			}
			foreach (var p in f.Params)
			{
				if (FindInParents(idSearch, p))
				{
					return true;
				}
			}
			return false;
		}
		private bool FindInParents(uint idSearch, nmModelInfo m)
		{
			if (m.ID == idSearch)
			{
				return true;
			}
			foreach (var f in m.InFiles)
			{
				if (FindInParents(idSearch, f))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// An element is forbidden for an existing loop-back link when it is the link's key or
		/// target, or lies upstream of the target. Links with a zero target are skipped.
		/// </summary>
		private bool IsForbiddenForOldLoopback(uint idSearch, Dictionary<uint, uint> loopBackTransfers)
		{
			foreach (KeyValuePair<uint, uint> pr in loopBackTransfers)
			{
				if (0 == pr.Value) continue;
				if (idSearch == pr.Key)
				{
					return true;
				}
				if (idSearch == pr.Value)
				{
					return true;
				}
				// The target is searched as a data file when ElemFromID returns one, and otherwise
				// as a parameter.
				object com = ElemFromID(pr.Value);
				bool findRes;
				if (com is nmDataFileInfo)
				{
					findRes = FindInParents(idSearch, (nmDataFileInfo)com);
				}
				else
				{
					findRes = FindInParents(idSearch, (nmFileParamInfo)com);
				}
				if (findRes)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Checks both the parameter links and the file links of the loop element.
		/// </summary>
		private bool IsForbiddenForOldLoopback(uint idSearch, nmModelInfo loopElem)
		{
			if (IsForbiddenForOldLoopback(idSearch, loopElem.LoopBackTransferParams)) return true;
			if (IsForbiddenForOldLoopback(idSearch, loopElem.LoopBackTransferFiles)) return true;

			return false;
		}

		/// <summary>
		/// Registers a model. A non-embedded model with the same local path (compared
		/// case-insensitively), on the same IP or with both connections local, triggers an
		/// OK/Cancel warning unless the existing model is a CAPI model. Choosing Cancel returns
		/// false without adding anything; otherwise the model is added and connections are merged.
		/// </summary>
		public bool AddModel(nmModelInfo model, IConnectionInfo connection = null)
		{
			// перед добавлением локального расчета проверим - если такой path уже есть
			// то выведем сообщение о потенциальной ошибке, но можем добавить, если
			// пользователь говорит ок

			foreach (nmModelInfo m1 in Models)
			{
				if (!m1.isEmbedded)
				{
					if (m1.LocalPath.Equals(model.LocalPath, StringComparison.InvariantCultureIgnoreCase))
					{
						// Могут быть пути одинаковы для локального чтения
						if (m1.IP.Equals(model.IP) || 
							lornetroConnectionInfoHelper.IsLocalConnection(m1.IP) && lornetroConnectionInfoHelper.IsLocalConnection(model.IP))
						{
							if (!iosoCAPIModelLibrary.IsCAPIModel(m1.ModelTypeGuid))
							{
								if (DialogResult.OK != nmMessageBox.ShowWarningOkCancel(null,
									$"В проекте уже есть модель с таким локальным путем:\r\n{model.LocalPath}\r\nIp-адрес: {model.IP}\r\n" +
										"Вторая модель может запускаться только последовательно, до или после первой. Иначе будет сбой во время расчета.\r\n" +
										"Вы уверены, что хотите повторно добавить модель?", "Повторное добавление модели", MessageBoxDefaultButton.Button1)) return false;
							}
						}
					}
				}
			}

			// Except in Manual exchange, the model needs a connection. If none is passed, its
			// connectionSettingsUID must already be in Connections, or the call logs and throws. A
			// passed connection's ToString() becomes the model's UID and is registered if new.
			if (nmProjDataExchangeType.Manual != Type)
			{
				// рассчитывается IP-адрес модели и, если необходимо, 
				// добавляется в гриды "Соединения" модели по IP моделируемой системы
				if (null == connection)
				{
					if (!Connections.ContainsKey(model.connectionSettingsUID))
					{
						// Почему-то нет в словаре соединений, а для назначения IP нет адреса соединения.
						AddToLog("AddModel. Не указано соединение (параметр connection == null), " +
							"но при этом идентификатор соединения модели не находится в списке существующих соединений проекта. " +
							"Неоткуда взять соединение для этой модели.");
						throw new Exception("Model connection not found: " + model.connectionSettingsUID);
					}
					connection = Connections[model.connectionSettingsUID];
				}
				else
				{
					string connectionCaption = connection.ToString();
					model.connectionSettingsUID = connectionCaption;
					if (!Connections.ContainsKey(connectionCaption))
					{
						Connections.Add(connectionCaption, connection);
					}
				}
			}

			// Process settings start unlimited, are keyed by the model ID, and are registered
			// before the model itself is added to Models.
			iosoModelProcesses processes = new iosoModelProcesses();
			processes.RefID = (int)model.ID;
			processes.ProcessesLimited = false;

			iosoModelProcesses.ConnectionInfo info = new iosoModelProcesses.ConnectionInfo();
			info.Checked = true;
			info.Processes = 1;
			info.Connection = (nmShared.lornetroNetworkConnectionInfo)connection;

			InitModelProcessNM(model, processes);

			ModelsProcesses.List.Add(processes.RefID, processes);
			Models.Add(model);

			CheckAndMergeConnectionsIfNeed();

			return true;
		}

		/// <summary>
		/// Collects the IDs that may not be picked as the destination of a loop-back parameter
		/// link, starting with the loop element itself. A parameter is excluded when it is a
		/// transfer whose source lies in a loop model, or when it is already a loop-back target. It
		/// is also excluded when its file is a loop-back file target, or when
		/// IsForbiddenForOldLoopback rejects it. Exclusions collapse upward: a fully excluded file
		/// replaces its parameters, and a fully excluded model replaces its files, so a model with
		/// no input files is excluded whole.
		/// </summary>
		internal HashSet<uint> EditParamDestinationIgnoredElemList(nmModelInfo loopElem)
		{
			HashSet<uint> cantDestElems = new HashSet<uint>();
			Dictionary<uint, nmModelInfo> loopModels = CollectLoopModels(loopElem);
			foreach (nmModelInfo m in Models)
			{
				if (loopElem.ID == m.ID)
				{
					if (!cantDestElems.Contains(m.ID))
					{
						cantDestElems.Add(m.ID);
					}
					continue;
				}

				List<uint> cantDestFiles = new List<uint>();
				foreach (nmDataFileInfo nmdf in m.InFiles)
				{
					// Files without parameters, or with a transfer file, offer nothing to pick and
					// are excluded whole.
					if (0 == nmdf.Params.Count)
					{
						if (!cantDestFiles.Contains(nmdf.ID))
						{
							cantDestFiles.Add(nmdf.ID);
						}
						continue;
					}
					else if (null != nmdf.nmdfiTransferFile)
					{
						AddToLog("Трансфер-файл с параметрами, разобраться, как это вышло.");
						if (!cantDestFiles.Contains(nmdf.ID))
						{
							cantDestFiles.Add(nmdf.ID);
						}
						continue;
					}

					List<uint> cantDestParams = new List<uint>();
					foreach (nmFileParamInfo nmp in nmdf.Params)
					{
						bool cant = false;
						if (nmFileParamType.Transfer == nmp.Type)
						{
							nmFileParamInfo nmpSource = getTransferSource(nmp.RefID);
							nmModelInfo nmmSource = IdToModel(nmpSource.ID);
							cant = loopModels.ContainsKey(nmmSource.ID);
						}
						cant = cant || loopElem.LoopBackTransferParams.ContainsValue(nmp.ID);
						cant = cant || loopElem.LoopBackTransferFiles.ContainsValue(IdToDataFile(nmp.ID).ID);
						cant = cant || IsForbiddenForOldLoopback(nmp.ID, loopElem);

						if (cant)
						{
							if (!cantDestParams.Contains(nmp.ID))
							{
								cantDestParams.Add(nmp.ID);
							}
						}

					}
					if (cantDestParams.Count == nmdf.Params.Count)
					{
						cantDestFiles.Add(nmdf.ID);
					}
					else
					{
						foreach (uint id in cantDestParams)
						{
							if (!cantDestElems.Contains(id))
							{
								cantDestElems.Add(id);
							}
						}
					}

				}
				if (cantDestFiles.Count == m.InFiles.Count)
				{
					cantDestElems.Add(m.ID);
				}
				else
				{
					foreach (uint id in cantDestFiles)
					{
						if (!cantDestElems.Contains(id))
						{
							cantDestElems.Add(id);
						}
					}
				}
			}
			return cantDestElems;
		}

		/// <summary>
		/// Applies the same scheme to a loop-back file link. A file is excluded when it is already
		/// a loop-back file target, when it is a transfer file from a loop model, or when
		/// IsForbiddenForOldLoopback rejects it. When only some files of a model are excluded, the
		/// model's output files are listed as well; when all are, only the model ID is listed.
		/// </summary>
		internal HashSet<uint> EditFileDestinationIgnoredElemList(nmModelInfo loopElem)
		{
			HashSet<uint> cantDestElems = new HashSet<uint>();
			Dictionary<uint, nmModelInfo> loopModels = CollectLoopModels(loopElem);
			foreach (nmModelInfo m in Models)
			{
				if (loopElem.ID == m.ID)
				{
					if (!cantDestElems.Contains(m.ID))
					{
						cantDestElems.Add(m.ID);
					}
					continue;
				}

				List<uint> cantDestFiles = new List<uint>();
				foreach (nmDataFileInfo nmdf in m.InFiles)
				{
					bool cant = false;
					cant = loopElem.LoopBackTransferFiles.ContainsValue(nmdf.ID);
					if (!cant)
					{
						if (null != nmdf.nmdfiTransferFile)
						{
							nmModelInfo nmmSource = IdToModel(nmdf.nmdfiTransferFile.ID);
							cant = loopModels.ContainsKey(nmmSource.ID);
						}
						foreach (KeyValuePair<uint, uint> pr in loopElem.LoopBackTransferParams)
						{
							if (0 != pr.Value)
							{
								// The assignment keeps the result of the transfer-file check;
								// the loop stops at the first link that makes it true.
								if (cant = cant || loopElem.LoopBackTransferFiles.ContainsValue(IdToDataFile(pr.Value).ID))
								{
									break;
								}
							}
						}
						cant = cant || IsForbiddenForOldLoopback(nmdf.ID, loopElem);
					}

					if (cant)
					{
						if (!cantDestFiles.Contains(nmdf.ID))
						{
							cantDestFiles.Add(nmdf.ID);
						}
					}

				}
				if (cantDestFiles.Count == m.InFiles.Count)
				{
					cantDestElems.Add(m.ID);
				}
				else
				{
					foreach (uint id in cantDestFiles)
					{
						if (!cantDestElems.Contains(id))
						{
							cantDestElems.Add(id);
						}
					}
					foreach (nmDataFileInfo outF in m.OutFiles)
					{
						if (!cantDestElems.Contains(outF.ID))
						{
							cantDestElems.Add(outF.ID);
						}
					}
				}
			}
			return cantDestElems;
		}

		/// <summary>
		/// A key of 0 means a new link and uses the project directly. Otherwise, the link being
		/// edited is removed from a copy of the project, so its present target does not exclude
		/// itself while the real project stays unchanged.
		/// </summary>
		public HashSet<uint> EditParamDestinationIgnoredElemList(uint idCurrentLoopbackKey, nmModelInfo loopElem)
		{
			if (0 == idCurrentLoopbackKey) return EditParamDestinationIgnoredElemList(loopElem);

			// Решим, что возвратная ссылка еще не задана
			var prjTMP   = this.CreateCopy();
			var loopTMP  = prjTMP.Models[loopElem.ID];
			loopTMP.LoopBackTransferParams.Remove(idCurrentLoopbackKey);
			return prjTMP.EditParamDestinationIgnoredElemList(loopTMP);
		}

		/// <summary>
		/// Same as the parameter version above, but for file links.
		/// </summary>
		public HashSet<uint> EditFileDestinationIgnoredElemList(uint idCurrentLoopbackKey, nmModelInfo loopElem)
		{
			if (0 == idCurrentLoopbackKey) return EditFileDestinationIgnoredElemList(loopElem);

			// Решим, что возвратная ссылка еще не задана
			var prjTMP   = this.CreateCopy();
			var loopTMP  = prjTMP.Models[loopElem.ID];
			loopTMP.LoopBackTransferFiles.Remove(idCurrentLoopbackKey);
			return prjTMP.EditFileDestinationIgnoredElemList(loopTMP);
		}

		/// <summary>
		/// Concatenates two GetParams queries that use different flag sets, putting the first
		/// result before the second. Duplicates between them are not removed.
		/// </summary>
		public List<nmFileParamInfo> GetParamsToProtocolMap()
		{
			var res = new List<nmFileParamInfo>(
				nmProjInfoHelper.GetParams(this, true, false, false, false, null, false).ToArray()
				);

			res.AddRange(nmProjInfoHelper.GetParams(this, false, false, true, false, null, false).ToArray());

			return res;
		}
		#endregion
		#endregion
	}
}
