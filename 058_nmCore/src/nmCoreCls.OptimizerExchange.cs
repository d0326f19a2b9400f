/*
 * Builds the input structure for the optimizer from the project's selected task and handles the
 * optimizer's events. OptimizerGetDataInStruct first calls CheckEndedCalcCount to bring the call
 * counters into line. It then turns input bounds, response and synthetic definitions, execution
 * limits and initial points into an OptDataIn. Points in the task's CompletedPoints are moved into
 * the shared _alCompletedPoints list, which CheckEndedCalcCount counts and
 * optimizer_OnAMInFileAvailable clears before it loads a new AM input file and passes it to
 * StatusUpdate. When the optimizer finishes, the input file is deleted and the optimizer may be
 * restarted. The LogParallel_* helpers write trace files only in optimization edit mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using COMNtwrkHlprLibLib;
using AMDataIn = nmOptimizerLib.AMDataIn;
using iosoLog;
using norteNo;
using nmMUI;
using nmOptimizerLib;
using nmProjInfo;
using nmShared;
using nmSharedConst;

namespace nmCore;

public partial class nmCoreCls
{
	/// <summary>
	/// Returns a default OptDataIn when there is no project or no selected task. Parameter IDs are
	/// offset by kind: inputs use 1000 + position in InParams, responses 5000 + position in
	/// OutParams, synthetics 10000 + position in SyntheticParams.
	/// </summary>
	protected OptDataIn OptimizerGetDataInStruct(bool bFromRevogr)
	{
		OptDataIn result = default(OptDataIn);
		if (m_ProjInfo == null)
		{
			return result;
		}
		nmTaskInfo selectedTask = m_ProjInfo.Tasks.SelectedTask;
		if (selectedTask == null)
		{
			return result;
		}
		// Reconciles iEndedCalcCnt and iEndedIter before they are copied into the result further
		// down. The boolean it returns is ignored here.
		CheckEndedCalcCount(selectedTask);
		// The first flag selects the input parameter list. The analysis input array is sized to
		// its count, and that count becomes iInParamNum.
		nmFileParamInfoCln @params = nmProjInfoHelper.GetParams(m_ProjInfo, true, false, false, false, null, false);
		result.iInParamNum = ((CollectionBase)@params).Count;
		AnalysisInputDef[] analysisInputs = new AnalysisInputDef[((CollectionBase)@params).Count];
		for (int i = 0; i < ((CollectionBase)@params).Count; i++)
		{
			AnalysisInputDef analysisInputDef = default(AnalysisInputDef);
			nmFileParamInfo par = @params[i];
			nmInTaskParamInfo inParam = selectedTask.InParams.Item(par.ID);
			// The ID uses the parameter's position in the task's whole InParams collection, not in
			// @params; an input at position 3 gets ID 1003.
			analysisInputDef.iID = 1000 + selectedTask.InParams.IndexOf(inParam);
			// Dependent inputs are declared with type 1 and all other inputs with type 0.
			if (inParam.Type == nmInTaskParamType.Dependent)
			{
				analysisInputDef.iAnalysisInputType = 1;
			}
			else
			{
				analysisInputDef.iAnalysisInputType = 0;
			}
			// A dependent enum input is bounded by the count of its values rather than by its
			// limits; with 4 enum values the range is [0, 4].
			if (inParam.Type == nmInTaskParamType.Dependent && inParam.IsEnum)
			{
				analysisInputDef.dLower = 0.0;
				analysisInputDef.dUpper = inParam.dArrEnumVals.Length;
			}
			else
			{
				analysisInputDef.dLower = inParam.LimitBottom;
				analysisInputDef.dUpper = inParam.LimitTop;
			}
			analysisInputs[i] = analysisInputDef;
		}
		result.arrAnalysisInputs = analysisInputs;
		// @params now holds the output parameter list. The initial point loop below reuses it to
		// convert output values, so it must still hold this list at that point.
		@params = nmProjInfoHelper.GetParams(m_ProjInfo, false, false, true, false, null, false);
		List<AnalysisResponseDef> responseDefs = new List<AnalysisResponseDef>();
		for (int j = 0; j < ((CollectionBase)@params).Count; j++)
		{
			nmFileParamInfo outPar = @params[j];
			nmOutTaskParamInfo nmOutTaskParamInfo = selectedTask.OutParams.Item(outPar.ID);
			int optOutType = GetOptOutType(nmOutTaskParamInfo);
			// While outputs plus synthetics number at most 150, every output is declared. Above
			// that, only outputs with a non-zero optimizer type are kept; with 120 outputs and 40
			// synthetics (160), a type-0 output is dropped.
			if (((CollectionBase)selectedTask.OutParams).Count + ((CollectionBase)selectedTask.SyntheticParams).Count <= 150 || optOutType != 0)
			{
				AnalysisResponseDef responseDef = default(AnalysisResponseDef);
				responseDef.iID = 5000 + selectedTask.OutParams.IndexOf(nmOutTaskParamInfo);
				responseDef.iAnalysisResponseType = optOutType;
				responseDef.dImportance = nmOutTaskParamInfo.Significance;
				responseDef.dLower = nmOutTaskParamInfo.LimitBottom;
				responseDef.dUpper = nmOutTaskParamInfo.LimitTop;
				responseDefs.Add(responseDef);
			}
		}
		// iOutParamNum counts only the declared responses, which can be fewer than @params when
		// the 150 limit filtered some out.
		result.iOutParamNum = responseDefs.Count;
		result.arrAnalysisResponses = responseDefs.ToArray();
		List<SyntheticDef> syntheticDefs = new List<SyntheticDef>();
		for (int k = 0; k < ((CollectionBase)selectedTask.SyntheticParams).Count; k++)
		{
			SyntheticDef syntheticDef = default(SyntheticDef);
			nmSyntheticTaskParamInfo nmSyntheticTaskParamInfo = selectedTask.SyntheticParams.Item(k);
			int optSyntType = GetOptSyntType(nmSyntheticTaskParamInfo);
			// Synthetics are filtered with the same 150 threshold and type test as the outputs
			// above.
			if (((CollectionBase)selectedTask.OutParams).Count + ((CollectionBase)selectedTask.SyntheticParams).Count <= 150 || optSyntType != 0)
			{
				syntheticDef.iID = 10000 + selectedTask.SyntheticParams.IndexOf(nmSyntheticTaskParamInfo);
				syntheticDef.iSyntheticType = optSyntType;
				syntheticDef.dImportance = nmSyntheticTaskParamInfo.Significance;
				syntheticDef.dLower = nmSyntheticTaskParamInfo.LimitBottom;
				syntheticDef.dUpper = nmSyntheticTaskParamInfo.LimitTop;
				syntheticDefs.Add(syntheticDef);
			}
		}
		result.iSyntheticsNum = syntheticDefs.Count;
		result.arrSynthetics = syntheticDefs.ToArray();
		// A manual data exchange project is flagged with 1, and any other type with 0.
		if (m_ProjInfo.Type == nmProjDataExchangeType.Manual)
		{
			result.iExchangeType = 1;
		}
		else
		{
			result.iExchangeType = 0;
		}
		// The time limit is passed as separate day, hour and minute fields, next to the iteration
		// cap.
		result.iOptCalcMaxTimeDay = selectedTask.ExecLimit.Days;
		result.iOptCalcMaxTimeHours = selectedTask.ExecLimit.Hours;
		result.iOptCalcMaxTimeMin = selectedTask.ExecLimit.Minutes;
		result.iMaxIterCount = selectedTask.ExecLimit.Iterations;
		result.dAccuracy = selectedTask.AccuracyOfSolution;
		result.dAccuracyConstraintsObservation = selectedTask.AccuracyOfConstraintsObjective;
		result.iParetoOptPntCount = selectedTask.ParetoPointNumber;
		// With bFromRevogr set, this block is skipped, so the initial point fields keep their
		// default values.
		if (!bFromRevogr)
		{
			// Initial points are only sent for the IOSO algorithm. Other algorithms report a count
			// of zero.
			if (selectedTask.Algorithms.CurrentAlgID == nmTaskAlgorithms.IOSOAlgID)
			{
				List<nmTaskInitialPointInfo> initialPoints = new List<nmTaskInitialPointInfo>();
				// Moves the task's completed points into _alCompletedPoints and clears the task
				// list, so the same points are not collected twice. The list keeps growing until
				// optimizer_OnAMInFileAvailable clears it.
				_alCompletedPoints.AddRange(selectedTask.CompletedPoints);
				selectedTask.CompletedPoints.Clear();
				// Each collected optimizer result becomes a calculated initial point and is placed
				// ahead of the task's own initial points.
				if (_alCompletedPoints.Count > 0)
				{
					for (int l = 0; l < _alCompletedPoints.Count; l++)
					{
						AMDataOut aMDataOut = _alCompletedPoints[l];
						nmTaskInitialPointInfo completedPoint = new nmTaskInitialPointInfo();
						completedPoint.State = nmTaskInitialPointState.Caclulated;
						completedPoint.bFullCalculatedPoint = true;
						completedPoint.InParams = new object[aMDataOut.arrAnInVals.Length];
						for (int m = 0; m < aMDataOut.arrAnInVals.Length; m++)
						{
							((object[])completedPoint.InParams)[m] = aMDataOut.arrAnInVals[m].dVal;
						}
						// Output slots are sized to the task's full OutParams count, not to the
						// filtered response count. The filtering is applied later, when the point
						// is converted. If the result carries no response values, every slot gets
						// the optimizer's abnormal marker value.
						completedPoint.OutParams = new object[selectedTask.OutParams.Count];
						for (int n = 0; n < ((object[])completedPoint.OutParams).Length; n++)
						{
							((object[])completedPoint.OutParams)[n] = ((aMDataOut.arrRespVals == null) ? nmMathHelper.GenerateAbnormalValueForOptimizer() : aMDataOut.arrRespVals[n].dVal);
						}
						// A synthetic value array is only built when the task has synthetic
						// parameters, again using abnormal markers when the result has none.
						if (selectedTask.SyntheticParams.Count > 0)
						{
							completedPoint.SyntheticParams = new object[selectedTask.SyntheticParams.Count];
							for (int num = 0; num < ((object[])completedPoint.SyntheticParams).Length; num++)
							{
								((object[])completedPoint.SyntheticParams)[num] = ((aMDataOut.arrSentVals == null) ? nmMathHelper.GenerateAbnormalValueForOptimizer() : aMDataOut.arrSentVals[num].dVal);
							}
						}
						initialPoints.Add(completedPoint);
						// iIndex records the point's position in the combined list.
						completedPoint.iIndex = initialPoints.Count - 1;
					}
				}
				// The task's own initial points follow the converted results, and their indices
				// continue from there. With 3 completed and 2 task points, the task points get
				// iIndex 3 and 4.
				for (int initialPointIndex = 0; initialPointIndex < ((CollectionBase)selectedTask.InitialPoints).Count; initialPointIndex++)
				{
					nmTaskInitialPointInfo taskInitialPoint = selectedTask.InitialPoints.Item(initialPointIndex);
					initialPoints.Add(taskInitialPoint);
					taskInitialPoint.iIndex = initialPoints.Count - 1;
				}
				result.iInitialPointsCount = initialPoints.Count;
				result.arrInitialPoints = new InitialPoint[initialPoints.Count];
				for (int pointIndex = 0; pointIndex < initialPoints.Count; pointIndex++)
				{
					nmTaskInitialPointInfo initialPoint = initialPoints[pointIndex];
					// Input values are converted through the input parameter list. Each value is
					// then matched to the task input at the same position, and enum inputs are
					// mapped to the optimizer's numeric value.
					double[] inValues = nmProjInfoHelper.ParamValuesToDoubleArr(nmProjInfoHelper.GetParams(m_ProjInfo, true, false, false, false, null, false), (object[])initialPoint.InParams);
					for (int inParamIndex = 0; inParamIndex < inValues.Length; inParamIndex++)
					{
						nmInTaskParamInfo nmInTaskParamInfo = selectedTask.InParams.Item(inParamIndex);
						if (nmInTaskParamInfo.IsEnum)
						{
							inValues[inParamIndex] = nmInTaskParamInfo.ConvertEnumToValOptim(inValues[inParamIndex]);
						}
					}
					double[] outValues = null;
					// Only calculated points carry output and synthetic values. Uncalculated
					// points pass null for both.
					if (initialPoint.State == nmTaskInitialPointState.Caclulated)
					{
						// Compaction is only needed when the 150 threshold was exceeded and some
						// outputs were actually dropped. Values are copied in @params order into
						// an array of length iOutParamNum.
						if (((CollectionBase)selectedTask.OutParams).Count + ((CollectionBase)selectedTask.SyntheticParams).Count > 150 && result.iOutParamNum != ((CollectionBase)@params).Count)
						{
							double[] allOutValues = nmProjInfoHelper.ParamValuesToDoubleArr(@params, (object[])initialPoint.OutParams);
							outValues = new double[result.iOutParamNum];
							int keptOutCount = 0;
							for (int outParamIndex = 0; outParamIndex < ((CollectionBase)@params).Count; outParamIndex++)
							{
								nmFileParamInfo par = @params[outParamIndex];
								int optOutType = GetOptOutType(selectedTask.OutParams.Item(par.ID));
								// Only values with a non-zero type are kept, as in the declaration
								// loop, so the count written here matches iOutParamNum.
								if (optOutType != 0)
								{
									outValues[keptOutCount] = allOutValues[outParamIndex];
									keptOutCount++;
								}
							}
						}
						else
						{
							outValues = nmProjInfoHelper.ParamValuesToDoubleArr(@params, (object[])initialPoint.OutParams);
						}
					}
					// Synthetics are computed from the point's raw input and output objects. Any
					// failure is rethrown as an nmException with code -2 and the error caption.
					double[] syntheticValues = null;
					try
					{
						// A point without outputs gets no synthetic values either.
						if (outValues == null)
						{
							syntheticValues = null;
						}
						else if (((CollectionBase)selectedTask.OutParams).Count + ((CollectionBase)selectedTask.SyntheticParams).Count > 150 && result.iSyntheticsNum != ((CollectionBase)selectedTask.SyntheticParams).Count)
						{
							// All synthetics are computed first. Then only those with a non-zero
							// optimizer type are kept, so the array length matches iSyntheticsNum.
							double[] allSyntheticValues = nmTaskParamHelper.CalcTaskSyntheticParams(m_ProjInfo, selectedTask, (object[])initialPoint.InParams, (object[])initialPoint.OutParams);
							syntheticValues = new double[result.iSyntheticsNum];
							int keptSyntheticCount = 0;
							for (int syntheticIndex = 0; syntheticIndex < ((CollectionBase)selectedTask.SyntheticParams).Count; syntheticIndex++)
							{
								int optSyntType = GetOptSyntType(selectedTask.SyntheticParams.Item(syntheticIndex));
								if (optSyntType != 0)
								{
									syntheticValues[keptSyntheticCount] = allSyntheticValues[syntheticIndex];
									keptSyntheticCount++;
								}
							}
						}
						else
						{
							syntheticValues = nmTaskParamHelper.CalcTaskSyntheticParams(m_ProjInfo, selectedTask, (object[])initialPoint.InParams, (object[])initialPoint.OutParams);
						}
					}
					catch (Exception ex)
					{
						throw new nmException(-2, nmMUISupport.nmMainCtlErr4Caption, ex.Message);
					}
					// If the synthetic vector contains any abnormal value, every element is
					// replaced with the abnormal marker, so the optimizer never receives a partly
					// valid vector.
					if (syntheticValues != null && !nmTaskParamHelper.ParamsAreNotAbnormal(syntheticValues))
					{
						for (int valueIndex = 0; valueIndex < syntheticValues.Length; valueIndex++)
						{
							syntheticValues[valueIndex] = nmMathHelper.GenerateAbnormalValueForOptimizer();
						}
					}
					// The point type follows the point's State: calculated points are sent with
					// their output and synthetic values, and others are marked as not calculated.
					result.arrInitialPoints[pointIndex] = new InitialPoint((initialPoint.State != nmTaskInitialPointState.Caclulated) ? InitialPoint.InitialPointTypes.cstPointInitialPointNotCalculated : InitialPoint.InitialPointTypes.cstPointInitialPointCalculated, inValues, outValues, syntheticValues);
				}
			}
			else
			{
				result.iInitialPointsCount = 0;
			}
		}
		// Counts the plan-of-experiment points; a missing array counts as zero.
		result.iPlanPointsCount = ((selectedTask.OptData.arrPlanExperimentPoints == null) ? 0 : selectedTask.OptData.arrPlanExperimentPoints.Length);
		result.iEndedCalcCnt = selectedTask.iEndedCalcCnt;
		result.iEndedIter = selectedTask.iEndedIter;
		LogClearVisual();
		LogAddVisual("Задача оптимизации " + selectedTask.Name);
		LogAddVisual("Стадия подготовки...");
		// The declared node count is capped at 32; a machine reporting 48 threads is announced as
		// 32.
		result.iCalcNodeCount = CalcThreadCoreCount();
		if (result.iCalcNodeCount > 32)
		{
			result.iCalcNodeCount = 32;
		}
		LogAddVisual("Задание для оптимизатора подготовленно, кол-во cpu ему объявлено: " + result.iCalcNodeCount.ToString());
		return result;
	}

	/// <summary>
	/// Expects the protocol count to equal iEndedCalcCnt plus the points in _alCompletedPoints plus
	/// the selected task's CompletedPoints. For example, 10 = 6 + 2 + 2 holds and returns true. On
	/// a mismatch it logs a warning, tries to rebuild the counters from the last protocol point and
	/// returns false. It reads CompletedPoints both from task and from
	/// m_ProjInfo.Tasks.SelectedTask, which are the same object when OptimizerGetDataInStruct calls
	/// it.
	/// </summary>
	private bool CheckEndedCalcCount(nmTaskInfo task)
	{
		int count = ((CollectionBase)task.CalcProtocol).Count;
		if (((CollectionBase)task.CalcProtocol).Count - task.iEndedCalcCnt - _alCompletedPoints.Count != m_ProjInfo.Tasks.SelectedTask.CompletedPoints.Count)
		{
			// One ended call with an empty protocol is accepted and only logged. Counters are left
			// unchanged and the method returns true.
			if (1 == task.iEndedCalcCnt && count == 0)
			{
				AddToLog("CheckEndedCalcCount: ситуация 1 == nmti.iEndedCalcCnt && 0 == iProtocolCount (убедитесь, что была модификация по второй радиокнопке, иначе это ошибка!)");
				return true;
			}
			string text = $"WARNING! nmCoreCls.CheckEndedCalcCount: Количество обращений должно быть равно кол-ву точек в протоколе задачи. Иначе произошел какой-то сбой (iEndedCalcCnt != iProtocolCount). Значения: iEndedCalcCnt = {task.iEndedCalcCnt}, iProtocolCount = {count}, _alCompletedPoints.Count = {_alCompletedPoints.Count}, task.CompletedPoints.Count = {m_ProjInfo.Tasks.SelectedTask.CompletedPoints.Count}.\r\nКоличество точек будет принудительно синхронизировано (iEndedCalcCnt = iProtocolCount), количество итераций приведено к индексу последней итерации в протоколе";
			AddToLog(text);
			// An empty protocol resets both the call counter and the iteration counter to zero.
			if (count == 0)
			{
				task.iEndedCalcCnt = (task.iEndedIter = 0);
			}
			else
			{
				nmCalcProtocolPoint item = task.CalcProtocol.GetItem(count - 1);
				// If the last point's CallIndex disagrees with the protocol count, the mismatch is
				// only logged and the counters keep their values.
				if (item.CallIndex != count)
				{
					text = $"ERROR! Индекс обращения последней точки протокола не совпадает с количеством точек в протоколе (iEndedCalcCnt != iProtocolCount). Значения: iEndedCalcCnt = {item.CallIndex}, iProtocolCount = {count}.";
					AddToLog(text);
				}
				else
				{
					AddToLog($"WARNING! nmCoreCls.CheckEndedCalcCount: восстановлено по индексам вызова и итерации последней точки в протоколе.\r\n\tNew IterationIndex: {item.IterationIndex}, CallIndex: {item.CallIndex}\r\n\tOld IterationIndex: {task.iEndedIter}, CallIndex: {task.iEndedCalcCnt})");
					// The iteration index is taken from the last protocol point, one lower when
					// completed points are still pending. The call count subtracts pending points:
					// CallIndex 12 with 2 task and 1 collected points gives 9.
					task.iEndedIter = ((task.CompletedPoints.Count != 0) ? (item.IterationIndex - 1) : item.IterationIndex);
					task.iEndedCalcCnt = item.CallIndex - m_ProjInfo.Tasks.SelectedTask.CompletedPoints.Count - _alCompletedPoints.Count;
				}
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Keeps retrying the delete while it fails and the user answers Yes. Any other answer breaks
	/// the run and stops retrying.
	/// </summary>
	private void DeleteInAMFile()
	{
		while (!m_nmoOptimizer.DeleteInAMFile())
		{
			if (DialogResult.Yes != ShowMessageBox(nmMUISupport.nmMainCtlDeleteInbinFileErr, nmMUISupport.nmMainCtlDelFileErrCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, true))
			{
				DoVerbBreakInternal(true);
				return;
			}
		}
	}

	/// <summary>
	/// Uses the same retry-or-break loop as DeleteInAMFile, but for the optimizer's output file.
	/// </summary>
	private void DeleteOutOptFile()
	{
		while (!m_nmoOptimizer.DeleteOutOptFile())
		{
			if (DialogResult.Yes != ShowMessageBox(nmMUISupport.nmMainCtlDelOutOptFileErr, nmMUISupport.nmMainCtlDelFileErrCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, true))
			{
				DoVerbBreakInternal(true);
				return;
			}
		}
	}

	/// <summary>
	/// On a failed conversion it shows an error naming the type code and text of the value, logs
	/// it, breaks the run and returns 0.0. Callers cannot tell that value apart from a real zero.
	/// </summary>
	public double ConvertWitchCheck(object objFrom)
	{
		double result = 0.0;
		try
		{
			result = Convert.ToDouble(objFrom);
		}
		catch
		{
			ShowMessageBoxErr(string.Format(nmMUISupport.nmMainCtlDoubleConvertErr, Convert.GetTypeCode(objFrom).ToString(), Convert.ToString(objFrom)));
			AddToLog("ошибка при попытке конвертации в double. Тип: " + Convert.GetTypeCode(objFrom).ToString() + "Значение: " + Convert.ToString(objFrom));
			DoVerbBreakInternal(true);
		}
		return result;
	}

	/// <summary>
	/// Appends to its own trace file only in nmOptimizationEdit mode. It records the node count,
	/// the current iteration, each initial point's inputs with its calculated flag, and any plan
	/// points.
	/// </summary>
	private void LogParallel_TaskFile(OptDataIn optDataIn, AdditionalOptData optAddData)
	{
		if (ProjectMode != nmProjectMode.nmOptimizationEdit)
		{
			return;
		}
		nmLog nmLog = new nmLog("optim_task.txt", AddTime: false, LoadAtStart: false)
		{
			Locked = false
		};
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendFormat("\r\n<< optDataIn (запрос на {0} ядра):\r\n", optDataIn.iCalcNodeCount);
		stringBuilder.AppendFormat("Итерация {0}\r\n", m_ProjInfo.Tasks.SelectedTask.iEndedIter);
		if (optDataIn.iInitialPointsCount == 0)
		{
			stringBuilder.Append("Начальных точек нет.\r\n");
		}
		else
		{
			stringBuilder.AppendFormat("Начальные точки ({0}), только in-параметры:\r\n", optDataIn.iInitialPointsCount);
			for (int i = 0; i < optDataIn.arrInitialPoints.Length; i++)
			{
				stringBuilder.Append(i.ToString() + ".\t");
				InitialPoint initialPoint = optDataIn.arrInitialPoints[i];
				for (int j = 0; j < initialPoint.arrAnalysisInputsVals.Length; j++)
				{
					stringBuilder.Append(initialPoint.arrAnalysisInputsVals[j].ToString() + "\t");
				}
				// A non-zero initial point type is logged as calculated and zero as not
				// calculated.
				stringBuilder.Append(((initialPoint.iInitialPointType != 0) ? "рассчитана" : "не рассчитана") + "\r\n");
			}
		}
		if (optAddData.arrPlanExperimentPoints != null && optAddData.arrPlanExperimentPoints.Length != 0)
		{
			stringBuilder.AppendFormat("План эксперимента ({0}), только in-параметры:\r\n", optAddData.arrPlanExperimentPoints.Length);
			for (int k = 0; k < optAddData.arrPlanExperimentPoints.Length; k++)
			{
				stringBuilder.Append(k.ToString() + ".\t");
				PlanExperimentPoint planExperimentPoint = optAddData.arrPlanExperimentPoints[k];
				for (int l = 0; l < planExperimentPoint.arrAnalysisInputsVals.Length; l++)
				{
					stringBuilder.Append(planExperimentPoint.arrAnalysisInputsVals[l].ToString() + "\t");
				}
				stringBuilder.Append("\r\n");
			}
		}
		stringBuilder.AppendFormat("++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++\r\n");
		nmLog.Add(stringBuilder.ToString(), null);
	}

	/// <summary>
	/// Logs, per requested point, the input values the optimizer asks to be calculated, along with
	/// the count it expects back.
	/// </summary>
	private void LogParallel_AmInFile(AMDataIn[] amdiInData)
	{
		if (ProjectMode != nmProjectMode.nmOptimizationEdit)
		{
			return;
		}
		nmLog nmLog = new nmLog("optim_indata.txt", AddTime: false, LoadAtStart: false)
		{
			Locked = false
		};
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendFormat("\r\n<< AmInFile (оптимизатор ждет {0} точек):\r\n", OptimizerRetPointCount);
		stringBuilder.AppendFormat("Итерация {0}\r\n", m_ProjInfo.Tasks.SelectedTask.iEndedIter);
		for (int i = 0; i < amdiInData.Length; i++)
		{
			stringBuilder.Append(i.ToString() + ".\t");
			AMDataIn aMDataIn = amdiInData[i];
			for (int j = 0; j < aMDataIn.arrAnInVal.Length; j++)
			{
				stringBuilder.Append(aMDataIn.arrAnInVal[j].dVal.ToString() + "\t");
			}
			stringBuilder.Append("\r\n");
		}
		stringBuilder.AppendFormat("++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++\r\n");
		nmLog.Add(stringBuilder.ToString(), null);
	}

	/// <summary>
	/// Logs only the input values of each returned point, not its responses.
	/// </summary>
	private void LogParallel_AmOutFile(AMDataOut[] amdiOutData)
	{
		if (ProjectMode != nmProjectMode.nmOptimizationEdit)
		{
			return;
		}
		nmLog nmLog = new nmLog("optim_outdata.txt", AddTime: false, LoadAtStart: false)
		{
			Locked = false
		};
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendFormat("\r\n>> AmOutFile (только in-параметры, оптимизатор ждет {0} точек):\r\n", OptimizerRetPointCount);
		stringBuilder.AppendFormat("Итерация {0}\r\n", m_ProjInfo.Tasks.SelectedTask.iEndedIter);
		for (int i = 0; i < amdiOutData.Length; i++)
		{
			stringBuilder.Append(i.ToString() + ".\t");
			AMDataOut aMDataOut = amdiOutData[i];
			for (int j = 0; j < aMDataOut.arrAnInVals.Length; j++)
			{
				stringBuilder.Append(aMDataOut.arrAnInVals[j].dVal.ToString() + "\t");
			}
			stringBuilder.Append("\r\n");
		}
		stringBuilder.AppendFormat("++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++\r\n");
		nmLog.Add(stringBuilder.ToString(), null);
	}

	/// <summary>
	/// Logs only the calculated points added since the previous call. With a previous length of 5
	/// and 8 now, entries 5 to 7 are written as 0 to 2, the header reports 3, and 8 is stored for
	/// next time.
	/// </summary>
	private void LogParallel_RezFile(OptDataOut odoOutOptData)
	{
		if (ProjectMode != nmProjectMode.nmOptimizationEdit)
		{
			return;
		}
		nmLog nmLog = new nmLog("optim_rezdata.txt", AddTime: false, LoadAtStart: false)
		{
			Locked = false
		};
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendFormat("\r\n<<<< OptDataOut (только in-параметры результатов оптимизации на текущей итерации, оптимизатор ждал {0} точек, в данных результатах {1} точек):\r\n", OptimizerRetPointCount, odoOutOptData.arrCalculatedPoints.Length - _old_odoOutOptData_arrCalculatedPoints_Length);
		stringBuilder.AppendFormat("Итерация {0}\r\n", m_ProjInfo.Tasks.SelectedTask.iEndedIter);
		for (int i = _old_odoOutOptData_arrCalculatedPoints_Length; i < odoOutOptData.arrCalculatedPoints.Length; i++)
		{
			stringBuilder.Append((i - _old_odoOutOptData_arrCalculatedPoints_Length).ToString() + ".\t");
			CalculatedPoint calculatedPoint = odoOutOptData.arrCalculatedPoints[i];
			for (int j = 0; j < calculatedPoint.arrAnalysisInputsVals.Length; j++)
			{
				stringBuilder.Append(calculatedPoint.arrAnalysisInputsVals[j].ToString() + "\t");
			}
			stringBuilder.Append("\r\n");
		}
		stringBuilder.AppendFormat("++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++\r\n");
		nmLog.Add(stringBuilder.ToString(), null);
		_old_odoOutOptData_arrCalculatedPoints_Length = odoOutOptData.arrCalculatedPoints.Length;
	}

	/// <summary>
	/// Resets the stored result length so the next run logs from the start. If CanWait allows it,
	/// the input AM file is deleted, and the optimizer is restarted internally only when it stopped
	/// with Completed.
	/// </summary>
	private void optimizer_OnOptFinished(object sender, nmOptimizer.StopContexts context)
	{
		_old_odoOutOptData_arrCalculatedPoints_Length = 0;
		if (CanWait())
		{
			DeleteInAMFile();
			if (nmOptimizer.StopContexts.Completed == context)
			{
				StartOptimizer(internalRestart: true);
			}
		}
	}

	private void alCompletedPointsClear()
	{
		_alCompletedPoints.Clear();
	}

	private void alCompletedPointsCacheClear()
	{
		_alCompletedPointsCache.Clear();
	}

	/// <summary>
	/// On an optimizer error, a message built from the error codes is logged and the run is broken.
	/// Otherwise the collected completed points are dropped before the new input file is loaded.
	/// </summary>
	private void optimizer_OnAMInFileAvailable(object sender, bool bError, nmOptimizerLibErrCodes iErrCode, string sErrUnknStr)
	{
		AddToLog("Вызвано событие OnAMInFileAvailable");
		AddToLog2("optimizer_OnAMInFileAvailable");
		if (bError)
		{
			string text = nmOptimizer.getOptLibErrMsgByCodes(WindowOwner, iErrCode, sErrUnknStr, m_Log);
			AddToLog("OnAMInFileAvailable Error Произошла ошибка при работе оптимизатора.:" + text);
			DoVerbBreakInternal(true);
			return;
		}
		alCompletedPointsClear();
		AMDataIn[] amdiInData;
		nmOptimizer optimizer = (nmOptimizer)sender;
		try
		{
			AddToLog("OnAMInFileAvailable:Читаем In AM файл");
			amdiInData = optimizer.LoadAMInFile();
			AddToLog("OnAMInFileAvailable:Чтение In AM файла успешно");
			LogParallel_AmInFile(amdiInData);
		}
		catch (SocketException ex)
		{
			m_pmBraker.SetAddStatus(ProgrammStatus.psAfterErrorRunModel);
			ShowMessageBoxErr(nmMUISupport.csCoreCls_LostConnectionToLicServer + " " + nmMUISupport.csErrAdditionalInfo + " " + ex.Message);
			AddToLog("разрыв связи с сервером лицензий :" + ex.Message);
			DoVerbBreakInternal(true);
			return;
		}
		catch (Exception ex)
		{
			ShowMessageBoxErr(nmMUISupport.nmMainCtlReadAMInFileErr + ex.Message);
			AddToLog("OnAMInFileAvailable Error Произошла ошибка при чтении In файла для AM: " + ex.Message);
			DoVerbBreakInternal(true);
			return;
		}
		// The array returned by StatusUpdate is not used here.
		StatusUpdate(amdiInData);
	}

	/// <summary>
	/// Wraps StatusUpdateInternal. On any exception it shows an error with a caption, logs the
	/// message, breaks the run and returns null.
	/// </summary>
	private AMDataOut[] StatusUpdate(AMDataIn[] amdiInData)
	{
		try
		{
			return StatusUpdateInternal(amdiInData);
		}
		catch (Exception ex)
		{
			string text = "";
			try
			{
				// For exceptions that are not nmException the cast throws and the empty catch
				// leaves the caption empty. An empty caption then falls back to the generic one.
				nmException nmEx = (nmException)ex;
				text = nmEx.CaptionText;
			}
			catch
			{
			}
			if (text.Length == 0)
			{
				text = nmMUISupport.nmMainCtlGenErrCaption;
			}
			ShowMessageBoxErr(text, nmMUISupport.nmMainCtlReadAMInFileErr + ex.Message);
			AddToLog("OnAMInFileAvailable Error Произошла ошибка при вызове StatusUpdate после чтения In файла для AM: " + ex.Message);
			DoVerbBreakInternal(true);
			return null;
		}
	}
}
