/*
 * Runs one model of a computation point in one of three ways. An embedded approximation model is
 * evaluated in-process. A model whose inputs match an earlier protocol point has that point's
 * results replayed. Any other model goes through the network client: files are sent and a run
 * request is issued. Loop elements are also driven here: the exit condition is evaluated, a row is
 * appended per iteration, loop state is cleared and loop-back parameters and files are fed back.
 * The int-returning methods share one convention: 0 means continue, 1 means stop without error, -1
 * means abort the whole computation. Shared state includes the per-model approximation cache and
 * the temporary project values keyed by _callIndex. Client and termination checks are repeated
 * under TerminateAllModelsLock before each stage.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.IO;
using System.Linq;

using nmNetworkTools;
using nmShared;
using nmProjInfo;
using nmOptimizerLib;
using iosoLog;
using @int = System.Int32;
using @double = System.Double;
using nmWinControls;
using System.Globalization;
using CalraTo;
using System.Collections.Concurrent;
using System.Text;
using nmMUI;

namespace nmThreadCore
{
	public partial class nmThreadCoreCls
	{
		/// <summary>
		/// Расчитывает внутреннюю аппроксимационную модель.
		/// </summary>
		/// <param name="m">Модель</param>
		/// <param name="xVals">Значения входных параметров в модель.</param>
		/// <returns>0 - нет ошибки и ожидается продолжение, 1 - нет ошибки и запуск больше не ожидается, -1 - завершение всего расчета.</returns>
		private int CalcInternalApproximationModel(nmModelInfo m, double[] xVals)
		{
			// Loaded approximation models are cached by model ID. Only the first call for a model
			// parses its XML; the lock makes the check-and-add one step so two threads cannot both
			// load the same model.
			SelteRexModel apprm;
			lock (_internalCalcApprModels)
			{
				if (_internalCalcApprModels.ContainsKey(m.ID))
				{
					apprm = _internalCalcApprModels[m.ID];
				}
				else
				{
					apprm = new SelteRexModel();
					var xml = m.ApproximationModel.LoadXml();
					apprm.Load(xml);
					_internalCalcApprModels.TryAdd(m.ID, apprm);
				}
			}
			// Output parameters are matched to AlgorithmList by position: the i-th output
			// parameter is computed by the first algorithm in the i-th dictionary that is both
			// Checked and Prepared.
			List<nmFileParamInfo> outParams = m.GetOutParams();
			nmParamValueCln outParamVals = new nmParamValueCln();
			// The same lock is taken by UsePrevCalcModelResultIfPossible while it writes replayed
			// outputs, so the two paths never interleave their writes of output and transfer
			// parameters.
			lock(OnOutFileContentAvailableLock)
			{
				for (int i = 0; i < outParams.Count; ++i)
				{
					nmFileParamInfo oParam = outParams[i];
					SelteRexModel.Algorithms.Algorithm calcA = null;
					foreach (var alg in (Dictionary<string, SelteRexModel.Algorithms.Algorithm>)apprm.AlgorithmList[i])
					{
						if (alg.Value.Checked && alg.Value.Prepared)
						{
							calcA = alg.Value;
							break;
						}
					}
					
					// Any exception from the calculation becomes an abnormal-point dialog. The
					// user's answer decides between finishing after this calculation (1) and
					// aborting everything (-1); in both cases this model's outputs are not
					// written.
					try
					{
						double retV = calcA.Calculate(xVals);
						outParamVals.AddNew(oParam.ID, new nmVariant(retV));
					}
					catch (Exception e)
					{
						string calcPrName = m_ProjInfo.ParamGetName(oParam);
						nmShared.nmException myEx = new nmException(-5, nmMUISupport.cs_nmThreadCore_ApprModelParamErr_Caption, String.Format(nmMUISupport.cs_nmThreadCore_ApprModelParamErr_Msg, calcPrName, nmMUISupport.csErrBodyBegin, nmMUISupport.csErrAdditionalInfoCrLf + e.Message));
						myEx.ModelName = m.Name;
						myEx.FileName = "Virtual";
						myEx.ParamName = calcPrName;
						string strErr = String.Format(nmMUI.nmMUISupport.csModelErrMessagePrefix, myEx.ModelName, myEx.FileName);
						ConfirmAbnormalPointRetVals dlgRes = DialogConfirmAbnormalPoint(myEx.Code, myEx.CaptionText, strErr, myEx.ModelName, myEx.FileName, myEx.ParamName, myEx.RefPoint);
						switch (dlgRes)
						{
							// Yes lets the current computation end normally and then stops; the
							// outputs collected so far are discarded.
							case ConfirmAbnormalPointRetVals.Yes:
								m_bTermAfterCalcEnd = true;
								AddToLog("CalcInternalApproximationModel: ConfirmAbnormalPointRetVals.Yes");
								return 1;
							case ConfirmAbnormalPointRetVals.No:
								AddToLog("CalcInternalApproximationModel: ConfirmAbnormalPointRetVals.No");
								m_pmBraker.AbortImmediately();
								return -1;
							// Retry is not expected from this dialog, so it is handled as a full
							// abort, like an unknown answer.
							case ConfirmAbnormalPointRetVals.Retry:   // не будем принимать ничего, признак - останов всего расчета.
								AddToLogAssertIf("CalcInternalApproximationModel. Сюда с ConfirmAbnormalPointRetVals.Retry приходить не должно", true);
								m_pmBraker.AbortImmediately();
								return -1;
							default:
								AddToLogAssertIf("CalcInternalApproximationModel. Unknown enum element: " + ((int)dlgRes).ToString(), true);
								m_pmBraker.AbortImmediately();
								return -1;
						}
					}
				}

				// Обновляем выходные параметры.
				m_ProjInfo.TmpProjInfoOutParamsSetRange(outParamVals, _callIndex);

				// Заполняем выходные трансфер параметры.
				m_ProjInfo.ProjTransferParamsFill(m.ID, _callIndex);
			}
			// Pumps the UI message queue, then calls the after-model handler directly with a null
			// sender and this model's ID. UsePrevCalcModelResultIfPossible ends the same way.
			System.Windows.Forms.Application.DoEvents();
			m_nClnt_AfterCalcModel(null, (int)m.ID);
			return 0;
		}
        /// <summary>
        /// Пытаемся использовать результаты ранее рассчитанной модели. Если ранее модель была расчитана с такими же параметрами, то результаты с нее возьмем.
        /// Имеет смысл только для NoClearCurrentPointFilesTmpDir == true, т.к. с этим флагом результаты считанных файлов уже есть в файловой системе.
        /// </summary>
        /// <param name="srcPoint">Точка в протоколе.</param>
        /// <param name="m">Модель.</param>
        /// <returns>true - мы успешно использовали результат, false - нечего было использовать или мы флагом использовать не можем.</returns>
        private bool UsePrevCalcModelResultIfPossible(iosoMatchingResultCalcPoint srcPoint, nmModelInfo m, double[] xVals)
		{
			// let's assert it's wrong call
			AddToLogAssertIf("UsePrevCalcModelResultIfPossible. Не должны использоваться результаты ранее рассчитанной модели при выключенном NoClearCurrentPointFilesTmpDir (не будет данных для трансфер-файлов).", !NoClearCurrentPointFilesTmpDir);

			// Locks are taken in the order OnOutFileContentAvailableLock then _info. The replayed
			// model gets the source point's duration: if the source ran from 10:00:00 to 10:00:12,
			// a replay starting now finishes at now plus 12 s. Without source info, Finish equals
			// Start.
			lock (OnOutFileContentAvailableLock)
			{
				lock (_info)
				{
					try
					{
						if (_info.Models.ContainsKey(m.ID))
						{
							_info.Models[m.ID].Start = nmSharedConst.DateTimeExtension.NowUTC();
							_info.Models[m.ID].SrcCalcIndex = srcPoint.cpp.CallIndex;
						}
						else
						{
							_info.Models.Add(m.ID, new nmProtocolPoint.AditionalInfo.Model(m, nmSharedConst.DateTimeExtension.NowUTC(), srcPoint.cpp.CallIndex));
						}

						var srcAdditionalInfo = srcPoint.cpp.Protocol.Info;
						_info.Models[m.ID].Finish = srcAdditionalInfo == null ? _info.Models[m.ID].Start : _info.Models[m.ID].Start +
								(srcAdditionalInfo.Models[m.ID].Finish - srcAdditionalInfo.Models[m.ID].Start);
					}
					catch (Exception exc)
					{
						// Timing errors are only logged, so a missing timing entry in the source
						// protocol does not stop the replay.
						AddToLog("UsePrevCalcModelResultIfPossible", exc, true);
					}
				}
				nmParamValueCln outParamVals = new nmParamValueCln();
				List<nmFileParamInfo> outParams = m.GetOutParams();
				// allParams holds the source point's protocol output values. Map indexes count
				// protocol inputs first, so subtracting the input count gives a position in the
				// outputs; with 3 inputs, map index 5 reads allParams[2].
				double[] allParams = nmProjInfoHelper.ParamValuesToDoubleArr(nmProjInfoHelper.GetParams(m_ProjInfo, false, false, true), (object[])srcPoint.cpp.Protocol.OutParams);
				List<@int> mIndexPrmsInProtocol = m_ProjInfo.GetModelParamsToProtocolMap(m, false, true);
				for (int i = 0; i < outParams.Count; ++i)
				{
					nmFileParamInfo oParam = outParams[i];
					outParamVals.Add(new nmParamValue(oParam.ID, allParams[mIndexPrmsInProtocol[i] - ((object[])srcPoint.cpp.Protocol.InParams).Length]));
				}
				AddToLog("UsePrevCalcModelResultIfPossible. Имитируется OnOutFileContentAvailable, будто бы приходят выходные файлы.");
				// Обновляем выходные параметры.
				AddToLog("UsePrevCalcModelResultIfPossible. Заполнить значения выходных и приемники трансферных параметров.");
				m_ProjInfo.TmpProjInfoOutParamsSetRange(outParamVals, this._callIndex);

				// Заполняем выходные трансфер параметры.
				m_ProjInfo.ProjTransferParamsFill(m.ID, _callIndex);

				AddToLog("UsePrevCalcModelResultIfPossible. Зарегистрировать источники трансфер-файлов. Model: \"" + m.Name + "\". Model path: " + m.LocalPath + "\r\n");

				// Трансфер входящие файлы
				foreach (nmDataFileInfo dfi in m.InFiles)
				{
					// Whole-file inputs are pointed at the source point's temporary copy instead
					// of being transferred again.
					if (dfi.bCopyFullFile)
					{
						string srcFileName = GetPointTmpFileName(srcPoint.cpp.Protocol, srcPoint.CoreNumber, dfi.LocalPath);
						AddToLog("InFile: \"" + dfi.Name + "\"; File path: " + dfi.LocalPath + "\r\nFile src: " + srcFileName);
						SetCurrentPointTmpFileDataPath(m, dfi, srcFileName);
					}
				}

				// Трансфер выходящих файлов
				foreach (nmDataFileInfo dfi in m.OutFiles)
				{
					// Whole-file outputs also take the source point's copy, so downstream
					// transfers read the earlier point's files.
					if (dfi.bCopyFullFile)
					{
						string srcFileName = GetPointTmpFileName(srcPoint.cpp.Protocol, srcPoint.CoreNumber, dfi.LocalPath);
						AddToLog("OutFile: \"" + dfi.Name + "\"; File path: " + dfi.LocalPath + "\r\nFile src: " + srcFileName);
						SetCurrentPointTmpFileDataPath(m, dfi, srcFileName);
					}
				}

				// Копируем сохраняемые файлы
				if (m.SafeFiles != null && m.SafeFiles.Length > 0 && nmProjInfoCls.ActiveProject.SafeFileModeIsActive)
				{
					// Each safe file is copied from the source point's directory to the current
					// one. A copy error is only logged, and SafeFileCheckAndStore still runs on
					// the destination path.
					foreach (nmModelSafeFileInfo sf in m.SafeFiles)
					{
						AddToLog("SFile src: \"" + sf.Source + "\"; SFile dst: " + sf.Destination + "; Model: \"" + m.Name + "\"");
						string sourceFileName = GetPointTmpFileNameAndCreateDirIfNeed(srcPoint.cpp.Protocol, srcPoint.CoreNumber, sf.Source, true);
						string destFileName = GetCurrentPointTmpFileNameAndCreateDirIfNeed(sf.Source, true);
						AddToLog("Copy from: \"" + sourceFileName + "\"\r\n" + "Copy to: \"" + destFileName + "\"");
						try
						{
							nmPath.FileCopy(sourceFileName, destFileName, true);
						}
						catch (Exception e)
						{
							AddToLog("UsePrevCalcModelResultIfPossible. File copy error.", e, true);
						}
						SafeFileCheckAndStore(m, sf.Source, destFileName);
					}
				}

				System.Windows.Forms.Application.DoEvents();
				m_nClnt_AfterCalcModel(null, (int)m.ID);
				// Every path here returns true; RunModel runs this method on its own thread and
				// does not read the result.
				return true;
			}
		}

        /// <summary>
        /// Returns input values as doubles in the order CollectInParamsToRunModel yields them. NaN
        /// or infinite values are only logged, not rejected, so they still reach the model and the
        /// lookup key.
        /// </summary>
        private double[] CollectInParamsToRunModel(nmModelInfo m)
        {
            List<nmParamValue> inParams = m_ProjInfo.CollectInParamsToRunModel(m, true);
            AddToLogAssertIf("CollectInParamsToRunModel. Базовая модель аппроксимации не может быть без входных параметров.", inParams.Count == 0 && m.ApproximationModel.Use);
            double[] xVals = new double[inParams.Count];
            for (int i = 0; i < inParams.Count; ++i)
            {
                double val = inParams[i].Val.dbl;
                AddToLogAssertIf("CollectInParamsToRunModel. Значение входного параметра не заполнено или заполнено абнормалом. Модель не готова к запуску, но запускается.", double.IsInfinity(val) || double.IsNaN(val));
                xVals[i] = val;
            }
            return xVals;
        }

        /// <summary>
        /// Selective runs never reuse earlier results.
        /// </summary>
        private iosoMatchingResultCalcPoint GetMatchingPrevModelResultCalcPoint(nmModelInfo m)
		{
			if (IsSelective) return null;

			return GetMatchingPrevModelResultCalcPoint(m, CollectInParamsToRunModel(m));
		}

		/// <summary>
		/// Two-level lookup: by model ID in ModelInputProtocolMap, then by the key
		/// GetModelInputsDataKey builds from the inputs boxed as objects. Loops and approximation
		/// models are excluded, and null means there was no match.
		/// </summary>
		private iosoMatchingResultCalcPoint GetMatchingPrevModelResultCalcPoint(nmModelInfo m, double[] inputs)
		{
			if (IsSelective) return null;

			// Не используем ранее рассчитанный результат для циклов и моделей аппроксимации
			if (m.isLoop || m.ApproximationModel.Use)
			{
				return null;
			}

			ConcurrentDictionary<string, iosoMatchingResultCalcPoint> modelDict;

			if (ModelInputProtocolMap.TryGetValue(m.ID, out modelDict))
			{
				iosoMatchingResultCalcPoint cp;

				if (modelDict.TryGetValue(m_ProjInfo.GetModelInputsDataKey(m, inputs.Cast<object>().ToArray()), out cp))
				{
					return cp;
				}
			}

			return null;
		}

		/// <summary>
		/// Запускает модель или имитирует ее расчет по ранее рассчитанной точке протокола.
		/// </summary>
		/// <param name="m"></param>
		/// <param name="xVals"></param>
		/// <param name="srcPoint"></param>
		/// <returns>0 - нет ошибки и ожидается продолжение, 1 - нет ошибки и запуск больше не ожидается, -1 - завершение всего расчета.</returns>
		private int RunModel(nmModelInfo m, double[] xVals, iosoMatchingResultCalcPoint srcPoint)
		{
			// Stages run in a fixed order: out-file requests, safe-file requests, in files, SSH
			// task file, the run event and the run request; safe-file requests and the SSH task
			// are skipped for approximation models. The lock is released between stages, so each
			// stage re-checks CheckRunModelEnabled, m_nClnt and m_bIsTerm. A stop detected between
			// stages returns 1 without starting the later ones.
			if (!CheckRunModelEnabled("RunNextModels (RunModel):"))
			{
				return 1;
			}
			lock (TerminateAllModelsLock)
			{
				if (null == m_nClnt)
				{
					return 1;
				}
				if (m_bIsTerm)
				{
					return 1;
				}

				// Embedded approximation models return here, skipping both replay and the client.
				if (m.isEmbeddedApproximation)
				{
					return CalcInternalApproximationModel(m, xVals);
				}

                if (srcPoint != null)
				{
					AddToLog(String.Format("UsePrevCalcModelResultIfPossible. Найденно совпадение входных значений модели с ранее рассчитанными. Будет имитация расчета. ModelID: {0}; CoreName: {1})", m.ID, CoreName));
					if (!CheckRunModelEnabled("UsePrevCalcModelResultIfPossible (RaiseOnRunModel):"))
					{
						return 1;
					}
					RaiseOnRunModel(m);

					// The replay runs on a new thread, so RunModel returns 0 at once. The thread
					// name carries the protocol point and model name for diagnostics.
					Thread thr = new Thread(() => { UsePrevCalcModelResultIfPossible(srcPoint, m, xVals); })
					{
						Name = "UsePrevCalcModelResultIfPossible " + GetProtocolPointUniqName(srcPoint.cpp.Protocol, srcPoint.CoreNumber) + " Model: " + m.Name
					};
					thr.Start();

					return 0;
				}
			}

			lock (TerminateAllModelsLock)
			{
				if (null == m_nClnt)
				{
					return 1;
				}
				if (m_bIsTerm)
				{
					return 1;
				}
				AddToLog("RunNextModels: Посылаем запросы на оут файлы");
				// A failed request of any stage returns -1, which ends the whole computation.
				if (!RequestOutFiles(m))
				{
					return -1;
				}
			}

			if (!CheckRunModelEnabled("RunNextModels (RequestSafeFiles):"))
			{
				return 1;
			}
			if (!m.ApproximationModel.Use)
			{
				lock (TerminateAllModelsLock)
				{
					if (null == m_nClnt)
					{
						return 1;
					}
					if (m_bIsTerm)
					{
						return 1;
					}
					AddToLog("RunNextModels: Посылаем запросы на сохраняемые файлы");
					if (!RequestSafeFiles(m))
					{
						return -1;
					}
				}
			}

			if (!CheckRunModelEnabled("RunNextModels (SendInFiles):"))
			{
				return 1;
			}

			AddToLog("RunNextModels: send in files");
			if (!SendInFiles(m))
			{
				return -1;
			}
			if (!m.ApproximationModel.Use)
			{
				if (!CheckRunModelEnabled("RunNextModels (SendSSHTaskFile):"))
				{
					return 1;
				}

				lock (TerminateAllModelsLock)
				{
					if (null == m_nClnt)
					{
						return 1;
					}
					if (m_bIsTerm)
					{
						return 1;
					}
					AddToLog("RunNextModels: Пересылаем файл ssh задания, если оно есть.");
					if (!SendSSHTaskFile(m))
					{
						return -1;
					}
				}
			}

			if (!CheckRunModelEnabled("RunNextModels (RaiseOnRunModel):"))
			{
				return 1;
			}
			RaiseOnRunModel(m);

			if (!CheckRunModelEnabled("RunNextModels (RunModel):"))
			{
				return 1;
			}

			lock (TerminateAllModelsLock)
			{
				if (null == m_nClnt)
				{
					return 1;
				}
				if (m_bIsTerm)
				{
					return 1;
				}

                AddToLog("RunNextModels: run model: \"" + m.LocalPath + "\"; run type: " + m.ExeRunType.ToString());
				// IronPython models run in-process through _pyt_engine. Other ordinary models go
				// to the client with the exec mode mapped from ExeRunType, run keys, the
				// completion sign and the delay (0 when IsDelay is false). Approximation models
				// run ExeFile with fixed mode and zero completion values; their GUI is shown only
				// when the model is not embedded and ShowGUI is set.
				if (!m.ApproximationModel.Use)
				{
					if (m.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel)
					{
						if (!_pyt_engine.Run(m.ID)) return -1;
					}
					else
					{
						string xtrRK = getModelRunKeys(m);
						if (!m_nClnt.RunModel((int)m.ID, (int)nmProjInfoHelper.ExeRunTypeToExecMode(m.ExeRunType), m.LocalPath, xtrRK, m.ShowGUI,
							(int)m.Completion.Sign,
							m.Completion.IsDelay ? m.Completion.Delay : 0)) return -1;
					}
				}
				else
				{
					if (!m_nClnt.RunModel((int)m.ID, 2, m.ApproximationModel.ExeFile, m.ApproximationModel.RunKeys, m.isEmbedded == false && m.ShowGUI,
						0,
						0)) return -1;
				}
			}

			AddToLog("RunNextModels: succeeded finish");
            // Reached only after the run request succeeded.
            ChangeModelCheckCalcTimeLimitStatus((int)m.ID, 0);
			return 0;
		}

		/// <summary>
		/// Выполняет цикл
		/// </summary>
		/// <param name="loopElem"></param>
		/// <returns>0 - нет ошибки и ожидается продолжение, 1 - нет ошибки и запуск больше не ожидается, -1 - завершение всего расчета.</returns>
		private int DoLoop(nmModelInfo loopElem)
		{
			// Returns 0 and waits until every model in the loop is Finished. After that it
			// evaluates the exit condition, raises the run event and appends the iteration row. It
			// then either exits, or clears loop state, increments the iterator and starts the next
			// pass. A loop with no models is an error (-1).
			if (!CheckRunModelEnabled("DoLoop. !CheckRunModelEnabled"))
				return 1;

			Dictionary<uint, nmModelInfo> loopModels = m_ProjInfo.CollectLoopModels(loopElem);
			bool allModelsChecked = loopModels.Count > 0;
			if (!allModelsChecked)
			{
				ShowMessageBoxErr(nmMUI.nmMUISupport.cs_nmThreadCore_NoLoopModels_Err_Msg);
				return -1;
			}
			foreach (var py in loopModels)
			{
				nmModelInfo m = py.Value;
				// Stops scanning at the first model that has not finished.
				allModelsChecked = iosoModelCalculationState.Finished == m.CalculationState;
				if (!allModelsChecked)
				{
					break;
				}
            }
			if (!allModelsChecked)
			{
				return 0;
			}

            if (!CheckRunModelEnabled("DoLoop"))
			{
				return 1;
			}


			// The condition is evaluated for the next iterator value: with the iterator at 3 the
			// formula gets 4, and the loop exits when the result truncates to 0.
			int ret = DoLoop_CheckCondition(loopElem, out int iteratorValue, out bool loopExit, out string formula, out string formulaCompleted);
			if (0 != ret)
			{
				return ret;
			}
			if (!CheckRunModelEnabled("DoLoop2"))
			{
				return 1;
			}


			AddToLog("DoLoop: Before m_scStatus.SwitchStatusToRun");
            RaiseOnRunLoopElem(loopElem, formula, formulaCompleted, loopExit);
            AddToLog($"DoLoop: After m_scStatus.SwitchStatusToRun");


            // The row is stored even on the exiting pass, so the last iteration is also written.
            ret = DoLoop_StoreData(loopElem, iteratorValue, formula, formulaCompleted);
			if (0 != ret)
			{
				return ret;
			}

			if (loopExit)
			{
				return DoLoop_Exit(loopElem, iteratorValue);
			}

			// Previous-iteration values inside the loop are removed before the iterator advances,
			// so the next pass starts from clean inputs.
			ClearInternalLoopTransfers(loopElem);
			// The incremented iterator is written in two places: at its position in the first
			// protocol entry's inputs, and into the temporary project values under the current
			// call index.
			int iteratorInParamIndex = m_ProjInfo.SharedSynchronizedTask.InParams.IndexOf(loopElem.LoopIteratorParam.ID);
			++iteratorValue;
                ((object[])m_ProjInfo.ParamStudioProtocol[0].InParams)[iteratorInParamIndex] = (double)iteratorValue;
			
			m_ProjInfo.TmpProjInfoParamSetValue(loopElem.LoopIteratorParam.ID, iteratorValue, _callIndex, true);
			return DoLoop_Next(loopElem, loopModels);
		}

		/// <summary>
		/// Removes three groups of values from the temporary project: output parameters of loop
		/// models, inputs fed by transfers where both source and target models belong to the loop,
		/// and targets of loop-back parameters. Transfers from models outside the loop are kept.
		/// </summary>
		private void ClearInternalLoopTransfers(nmModelInfo loopElem)
		{
			// Чистим выходные параметры моделей цикла
			foreach (uint mID in loopElem.LoopModels)
			{
				foreach (nmDataFileInfo dfi in m_ProjInfo.Models[mID].OutFiles)
				{
					foreach (nmFileParamInfo p in dfi.Params)
					{
						m_ProjInfo.TmpProjInfo.OutParams.Remove(p.ID);
					}
				}
			}

			// Параметры в входящих трансферах
			Dictionary<uint, List<uint>> transP = m_ProjInfo.CollectTransfers(loopElem.LoopModels.ToArray(), true, false);
			foreach (KeyValuePair<uint, List<uint>> kvpP in transP)
			{
				uint srcId = kvpP.Key;
				List<uint> dstIds = kvpP.Value;
				// IdToModel resolves a parameter ID to its owning model; transfers whose source
				// lies outside the loop are skipped.
				uint srcModId = m_ProjInfo.IdToModel(srcId).ID;
				if (!loopElem.LoopModels.Contains(srcModId))
				{
					continue;
				}
				foreach (uint dstId in dstIds)
				{
					uint dstModId = m_ProjInfo.IdToModel(dstId).ID;
					if (!loopElem.LoopModels.Contains(dstModId))
					{
						continue;
					}
					m_ProjInfo.TmpProjInfo.InParams.Remove(dstId);
				}
			}

			// Параметры в возвратных трансфер-параметрах
			foreach (KeyValuePair<uint, uint> kvpF in loopElem.LoopBackTransferParams)
			{
				m_ProjInfo.TmpProjInfo.InParams.Remove(kvpF.Value);
			}
		}

		/// <summary>
		/// With no storage file configured, nothing is written and 0 is returned. A missing
		/// directory is an error (-1). The row holds the iterator, a timestamp, each task input and
		/// output value and the completed formula, separated by tabs. A missing or non-double value
		/// is written as "none".
		/// </summary>
		private int DoLoop_StoreData(nmModelInfo loopElem, int iteratorValue, string formula, string formulaCompleted)
		{

			string resultFile = loopElem.LoopStorageFile;
			if (string.IsNullOrWhiteSpace(resultFile))
			{
				return 0;
			}

			string dir = Path.GetDirectoryName(resultFile);
			if (!Directory.Exists(dir))
			{
				ShowMessageBoxErr(String.Format(nmMUISupport.cs_nmThreadCore_NoLoopTmpResultsFolder_Err_Msg, loopElem.Name, Path.GetDirectoryName(resultFile)));
				return -1;
			}

			if (_uiCoreID > 0)
			{
				// Cores after the first write to separate files: results.txt with _uiCoreID 2
				// becomes results_Core3.txt, while core 0 keeps the plain name.
				resultFile = Path.Combine(dir, Path.GetFileNameWithoutExtension(resultFile) + "_Core" + (_uiCoreID + 1).ToString() + Path.GetExtension(resultFile));
			}

			StringBuilder headerSb = new StringBuilder();
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("{0}\t{1}\t", iteratorValue, iosoLog.nmLog.NowString);

			// The header is written only on iteration 1: a blank line, the point's unique name,
			// column titles and the raw formula.
			if (1 == iteratorValue)
			{
				headerSb.AppendLine("");
				headerSb.AppendLine(CurrentProtocolPointUniqName);
				headerSb.AppendFormat("{0}\t{1}\t", "N", "Computation Time");
			}


			foreach (nmInTaskParamInfo ptpi in m_ProjInfo.SharedSynchronizedTask.InParams)
			{
				try
				{
					nmFileParamInfo pi = m_ProjInfo.IdToFileParam(ptpi.RefID);
					nmParamValue pv = m_ProjInfo.TmpProjInfoParamGet(ptpi.RefID);
					sb.AppendFormat("{0}\t", pv != null && pv.Val != null && (pv.Val.vt == nmVarType.Double || pv.Val.vt == nmVarType.Double)
						? nmVariantHelper.ToString(pv.Val, CultureInfo.CurrentCulture)
						: "none");

					if (1 == iteratorValue)
					{
						headerSb.AppendFormat("{0}({1})\t", m_ProjInfo.GetStringID(ptpi), pi.Name);
					}
				}
				catch (Exception)
				{
					;
				}
			}

			foreach (nmOutTaskParamInfo ptpi in m_ProjInfo.SharedSynchronizedTask.OutParams)
			{
				try
				{
					nmFileParamInfo pi = m_ProjInfo.IdToFileParam(ptpi.RefID);
					nmParamValue pv = m_ProjInfo.TmpProjInfoParamGet(ptpi.RefID);
					sb.AppendFormat("{0}\t", pv != null && pv.Val != null && (pv.Val.vt == nmVarType.Double || pv.Val.vt == nmVarType.Double)
							? nmVariantHelper.ToString(pv.Val, CultureInfo.CurrentCulture)
							: "none");

					if (1 == iteratorValue)
					{
						headerSb.AppendFormat("{0}({1})\t", m_ProjInfo.GetStringID(ptpi), pi.Name);
					}
				}
				catch (Exception)
				{
					;
				}
			}

			sb.Append(formulaCompleted);

			if (1 == iteratorValue)
			{
				headerSb.Append(formula);
			}

			if (1 == iteratorValue)
			{
				headerSb.AppendLine("");
			}

			headerSb.AppendLine(sb.ToString());

			try
			{
				// The header and row are appended together in the default encoding. A write
				// failure shows a message and returns -1.
				File.AppendAllText(resultFile, headerSb.ToString(), System.Text.Encoding.Default);
			}
			catch (Exception ex)
			{
				ShowMessageBoxErr(String.Format(nmMUISupport.cs_nmThreadCore_LooopTmpResultsSaveErr_Msg, loopElem.Name, Path.GetDirectoryName(resultFile), ex.Message));
				return -1;
			}
			return 0;
		}

		private int DoLoop_CheckCondition(nmModelInfo loopElem, out int iteratorValue, out bool loopExit, out string formula, out string formulaCompleted)
		{
			// The iterator is read from the temporary project values and truncated to int; the
			// formula is the condition parameter's PredefinedValue.
			nmParamValue pv = (nmParamValue)m_ProjInfo.TmpProjInfoParamGet(loopElem.LoopIteratorParam.ID);
			iteratorValue = (int)pv.Val.dbl;
			formula = loopElem.LoopConditionParam.PredefinedValue;
			try
			{
				double result = m_ProjInfo.FillInternalOutParam(loopElem, formula, iteratorValue + 1, out formulaCompleted);
				loopExit = 0 == (long)result;
			}
			catch (Exception e)
			{
				loopExit = true;
				formulaCompleted = null;
				AddToLogAssertIf("ERROR! DoLoop. Condition formula error. Loop elem: \"" + loopElem.Name + "\"; message: " + e.Message + "\r\n" + e.StackTrace, !IsTerminatedState);
				ShowMessageBoxErr(String.Format(nmMUISupport.cs_nmThreadCore_LooopConditionsErr_Msg, loopElem.Name, e.Message));
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// Removes every output-file parameter of the loop models from the temporary project
		/// values. For each input file whose transfer source is an output file of a loop model, it
		/// moves that data path onto the input file and resets the source's path and loaded-for
		/// set.
		/// </summary>
		private void DoLoop_ClearOutputs(Dictionary<uint, nmModelInfo> loopModels)
		{
			nmParamValueCln outParams = new nmParamValueCln();
			foreach (var py in loopModels)
			{
				nmModelInfo m = py.Value;
				foreach (nmDataFileInfo of in m.OutFiles)
				{
					foreach (nmFileParamInfo p in of.Params)
					{
						nmParamValue val = new nmParamValue();
						val.RefID = p.ID;
						outParams.Add(val);
					}
				}

				foreach (nmDataFileInfo f in m.InFiles)
				{
					if (f.nmdfiTransferFile == null)
					{
						continue;
					}
					foreach (var py2 in loopModels)
					{
						nmModelInfo m2 = py2.Value;
						if (m2.OutFiles.IndexOf(f.nmdfiTransferFile) >= 0)
						{
							f.FileDataPath = f.nmdfiTransferFile.FileDataPath;
							f.nmdfiTransferFile.FileDataPath = null;
							f.nmdfiTransferFile.FileLoadedForModels = new HashSet<uint>();
						}
					}
				}
			}

			m_ProjInfo.TmpProjInfoParamsRemove(outParams);
		}

		/// <summary>
		/// Copies each loop-back parameter's double, string and type from its source (key) to a new
		/// value for its target (value), then writes them all as inputs under the current call
		/// index.
		/// </summary>
		private int DoLoop_Back(nmModelInfo loopElem)
		{
			// Возвратные параметры
			nmParamValueCln prms = new nmParamValueCln();
			foreach (var py in loopElem.LoopBackTransferParams)
			{
				nmParamValue fromVal = m_ProjInfo.ParamFromTmpProjInfo(py.Key, true);
				nmParamValue toVal = new nmParamValue();
				toVal.RefID = py.Value;
				toVal.Val.dbl = fromVal.Val.dbl;
				toVal.Val.s = fromVal.Val.s;
				toVal.Val.vt = fromVal.Val.vt;
				prms.Add(toVal);
			}
			m_ProjInfo.TmpProjInfoInParamsSetRange(prms, _callIndex);

			// Возвратные файлы
			foreach (KeyValuePair<uint, uint> kvpF in loopElem.LoopBackTransferFiles)
			{
				nmDataFileInfo dfiFrom = m_ProjInfo.IdToDataFile(kvpF.Key);
				nmDataFileInfo dfiTo = m_ProjInfo.IdToDataFile(kvpF.Value);
				// The original target is kept because the data path is set on its transfer file
				// when one exists, while parsing and sending still use the original target.
				nmDataFileInfo dfiToTmp = dfiTo;

				if (dfiTo.nmdfiTransferFile != null)
				{
					dfiTo = dfiTo.nmdfiTransferFile;
				}

				dfiTo.FileDataPath = dfiFrom.nmdfiTransferFile.FileDataPath;
				dfiTo.FileLoadedForModels = new HashSet<uint>();
				// The loaded-for set is rebuilt to hold the loop element and every loop model.
				lock (loopElem.LoopModels)
				{
					dfiTo.FileLoadedForModels.Add(loopElem.ID);
					foreach (uint mid in loopElem.LoopModels)
					{
						dfiTo.FileLoadedForModels.Add(mid);
					}
				}


				// Parameters are parsed from the returned file only when the target has no
				// transfer link. A load failure returns -1, which also skips the clearing pass
				// below.
				if (dfiToTmp.nmdfiTransferFile == null)
				{
					// Загружаем параметры из возвращенного файла.
					nmModelInfo modelInfo = m_ProjInfo.IdToModel(dfiTo.ID);
					try
					{
						string result;
						if (!m_ProjInfo.FileLoad(modelInfo, dfiTo.FileDataPath, dfiTo.Encoding, null, out result))
						{
							return -1;
						}
						nmParamValueCln outPrms = m_ProjInfo.ParamsFromFileTextInternal(modelInfo, dfiTo, result, true, false);

						m_ProjInfo.TmpProjInfoInParamsSetRange(outPrms, _callIndex);
					}
					catch (Exception e)
					{
						nmModelInfo loopModelInfo = m_ProjInfo.IdToModel(dfiFrom.ID);
						nmWinControls.nmMessageBox.ShowError(null, String.Format(nmMUI.nmMUISupport.csDoLoop_Back_ErrMsgFormat, loopModelInfo.Name, dfiFrom.Name, modelInfo.Name, dfiTo.Name, e.Message), nmMUISupport.csDoLoop_Back_ErrCaption);
						return -1;
					}
				}


				// The file is sent to the model that owns the target file.
				SendInFile(m_ProjInfo.IdToModel(kvpF.Value), dfiToTmp);
			}

			// Чистим ссылки на контент файлов.
			foreach (KeyValuePair<uint, uint> kvpF in loopElem.LoopBackTransferFiles)
			{
				// Source paths are cleared in a separate pass, after every loop-back file has been
				// handled.
				nmDataFileInfo dfiFrom = m_ProjInfo.IdToDataFile(kvpF.Key);
				dfiFrom.FileDataPath = null;
			}
			return 0;
		}
	}
}
