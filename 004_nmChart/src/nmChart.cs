using System;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using nmShared;
using nmProjInfo;
using nmSharedConst;
using nmMUI;
using nmWinControls;
using System.Text;

namespace nmChart
{
	public partial class nmChartCtl : System.Windows.Forms.UserControl
	{
#if false // repeat of nmChartCtl.deispatcher.cs (the four delegates) and nmChartCtl.form.cs (CtrlStatus, CallStatistics), which are built
		public delegate void ApproximationModelUpdatedEventHandler(object sender, int modelId);

		public delegate void NeedUpdateApproximationModelEventHandler(object sender, int modelId);

		public delegate void DoCalcEventHandler(object sender, uint modelId);

		public delegate void NeedOpenModelEventHandler(object sender, uint modelId);

		public class CtrlStatus
		{
			public int uiID;
			public bool bLeftExp;
			public bool bRightExp;

			public CtrlStatus()
			{
			}
		}

		private class CallStatistics
		{
			private int _totalCalls = 0;
			private int _completedCalls = 0;

			private double _totalMillisecods = 0;
			private double _completedMillisecods = 0;

			private DateTime _startTime = new DateTime(0);

			public int TotalCalls
			{
				get { return _totalCalls; }
			}

			public int CompletedCalls
			{
				get { return _completedCalls; }
			}

			public double TotalMillisecods
			{
				get { return _totalMillisecods; }
			}

			public double CompletedMillisecods
			{
				get { return _completedMillisecods; }
			}

			public double AverageTotalMillisecods
			{
				get { return TotalCalls != 0 ? TotalMillisecods / TotalCalls : 0; }
			}

			public double AverageCompletedMillisecods
			{
				get { return CompletedCalls != 0 ? CompletedMillisecods / CompletedCalls : 0; }
			}

			public DateTime StartTime
			{
				get { return _startTime; }
			}

			public void Clear()
			{
				_startTime = new DateTime(0);

				_totalCalls = _completedCalls = 0;
				_totalMillisecods = _completedMillisecods = 0;
			}

			public void Start()
			{
				_startTime = DateTime.Now;

				// Completed time must never exceed total time. It is clamped here, and completed
				// calls reset only when that leaves zero time.
				if (_completedMillisecods > _totalMillisecods)
				{
					SharedLog.AddToLog(
						"WARNING! CallStatistics.Start. Недопустимо: _completedMillisecods > _totalMillisecods. Принудительно скорректировано.");

					_completedMillisecods = _totalMillisecods;
					if (0 == _completedMillisecods)
						_completedCalls = 0;
				}
			}

			public void Complete()
			{
				// A zero StartTime means Start was never called. Starting now makes this call
				// count with almost no elapsed time.
				if (_startTime == new DateTime(0))
				{
					SharedLog.AddToLog("ERROR! ASSERT! CallStatistics.Complete. Не инициализировано время старта.");
					Start();
				}

				// Complete adds to both completed and total. Break adds only to total. One 200 ms
				// Complete and one 100 ms Break give total 300 ms over 2 calls, averaging 150, and
				// completed 200 over 1.
				_totalMillisecods += (DateTime.Now - _startTime).TotalMilliseconds;
				_completedMillisecods += (DateTime.Now - _startTime).TotalMilliseconds;

				_completedCalls++;
				_totalCalls++;
			}

			public void Break()
			{
				if (_startTime == new DateTime(0))
				{
					SharedLog.AddToLog("ERROR! ASSERT! CallStatistics.м. Не инициализировано время старта.");
					Start();
				}

				_totalMillisecods += (DateTime.Now - _startTime).TotalMilliseconds;
				_totalCalls++;
			}
		}
#endif

		private void ChangeModelShowGui(nmChartElemCtl currentChartElem, bool newVal)
		{
			// Ищем каждую активную модель
			nmModelInfo currModelInfo =
				(nmModelInfo) nmProjInfoCls.ActiveProject.ElemFromIndex(currentChartElem.ElemIndex);

			SharedLog.AddToLogAssertIf(
				"nmChareCtl.mniShowModelGUI_CheckedChanged. Не удалось получить базовую модель для текущего элемента: " +
				currentChartElem.ElemID, currModelInfo == null);

			SharedLog.AddToLogAssertIf(
				"nmChareCtl.mniShowModelGUI_CheckedChanged. Не должно сюда попадать для встроенных моделей, они не имеют GUI: " +
				currentChartElem.ElemID, currModelInfo.isEmbedded);

			if (currModelInfo.ShowGUI == newVal)
				return;

			// A model with UiMode None never gets ShowGUI true, even when the menu asked for it.
			newVal = newVal && currModelInfo.UiMode != nmModelInfo.UiModes.None;

			object elemFromIndex = m_ProjInfo.ElemFromIndex(currentChartElem.ElemIndex);
			SharedLog.AddToLogAssertIf(
				"nmChareCtl.mniShowModelGUI_CheckedChanged. Не удалось получить объект для текущего элемента: " +
				currentChartElem.ElemID, elemFromIndex == null);
			SharedLog.AddToLogAssertIf("nmChareCtl.mniShowModelGUI_CheckedChanged. Ожидался объект модели для текущего элемента: " +
									   currentChartElem.ElemID, !(elemFromIndex is nmModelInfo));
			nmModelInfo modelInfo = (nmModelInfo) elemFromIndex;

			// The flag is restored rather than cleared, so a call from
			// mniShowModelGUI_CheckedChanged keeps its guard set while Checked is assigned and the
			// re-raised CheckedChanged returns at once.
			bool oldCheckedChangedCalled = _mniShowModelGUI_CheckedChanged_called;
			try
			{
				modelInfo.ShowGUI = currModelInfo.ShowGUI = mniShowModelGUI.Checked = newVal;
			}
			finally
			{
				_mniShowModelGUI_CheckedChanged_called = oldCheckedChangedCalled;
			}

			// For non-batch models the new window mode applies only after a restart, so the user
			// is warned while a run is in progress.
			if (currModelInfo.ExeRunType != nmFileExeRunType.RunToEveryCall && IsRunning)
			{
				nmMessageBox.ShowWarning(string.Format(nmMUISupport.cs_nmChart_NeedRestartOnChangeShowGuiMode, currModelInfo.ExeTypeName));
			}

			currentChartElem.UpdateView();

			nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.ModelSettings;

			RaiseShowModelGUIChanded(currModelInfo.ID, currModelInfo.ShowGUI);
		}

		public void UpdateApproximationView(uint idModel)
		{
			nmChartElemCtl currentElem = ElemByID((int)idModel);
			currentElem.UpdateApproximationViewFromBaseModel();
		}

		private void ApproximationMenuItemResetDisplayMode(bool visible, nmModelInfo m)
		{
			this.mniApproximationActivate.Visible = this.mniApproximationActivate.Visible = this.mniApproximationChangeModel.Visible = this.mniApproximationOpenModel.Visible = this.mniApproximationOpenProj.Visible = this.mniApproximationUpdate.Visible = mniApproximationSeparator.Visible = mniApproximationShowCompareDialog.Visible = mniApproximationAutoUpdateSettings.Visible = mniApproximationDisconnect.Visible = visible;
			// The Tag mirrors visibility, and cmsMenu_Opening reads it when sizing the menu.
			this.mniApproximationActivate.Tag  =this.mniApproximationActivate.Tag = this.mniApproximationChangeModel.Tag = this.mniApproximationOpenModel.Tag = this.mniApproximationOpenProj.Tag = this.mniApproximationUpdate.Tag =mniApproximationSeparator.Tag = mniApproximationShowCompareDialog.Tag = mniApproximationAutoUpdateSettings.Tag = mniApproximationDisconnect.Tag = mniApproximationCalcMode.Tag = visible;


			bool bEn = m != null && !m.isLoop && !IsRunning;

			mniApproximationActivate.Enabled = this.mniApproximationActivate.Enabled = this.mniApproximationChangeModel.Enabled = this.mniApproximationOpenModel.Enabled = this.mniApproximationOpenProj.Enabled = this.mniApproximationUpdate.Enabled = mniApproximationShowCompareDialog.Enabled = mniApproximationAutoUpdateSettings.Enabled = mniApproximationDisconnect.Enabled = bEn;

			// The calculation mode switch is never enabled for IronPython models.
			this.mniApproximationCalcMode.Enabled = bEn && m.ModelTypeGuid != nmModelTypeGuides.IronPYTHONModel;

			this.mniApproximationActivate.ToolTipText = this.mniApproximationActivate.ToolTipText =
			this.mniApproximationChangeModel.ToolTipText = this.mniApproximationOpenModel.ToolTipText =
			this.mniApproximationOpenProj.ToolTipText = this.mniApproximationUpdate.ToolTipText =
				bEn ? "" : nmMUISupportForm.nmChart_nmChartCtl_mniApproximation_ToolTipText;

			// The compare dialog needs only an existing approximation model. It is not disabled
			// while a run is in progress.
			mniApproximationShowCompareDialog.Enabled = m != null && !m.isLoop && m.ApproximationModel.Exists();
		}

		private void cmsMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// While this flag is set, CheckedChanged raised by the assignments below is ignored by
			// mniApproximationActivate_CheckedChanged.
			_cmsMenu_Opening_Called = true;
			try
			{
				// Hide and disable every approximation item first, so a click outside any model
				// block leaves them hidden.
				ApproximationMenuItemResetDisplayMode(false, null);

				_currentChartElemForMenu = null;
				System.Drawing.Point mousePnt = Cursor.Position;

				foreach (Control ctr in pnlMain.Controls)
				{
					if (ctr is nmChartElemCtl && ctr.Visible)
					{
						System.Drawing.Rectangle rct = ctr.RectangleToScreen(ctr.DisplayRectangle);
						// Bounds are inclusive on all four sides. The first visible element under
						// the cursor wins.
						if (rct.Left <= mousePnt.X && rct.Right >= mousePnt.X &&
							rct.Top <= mousePnt.Y && rct.Bottom >= mousePnt.Y)
						{
							_currentChartElemForMenu = (nmChartElemCtl)ctr;

							object pObject = m_ProjInfo.ElemFromIndex(_currentChartElemForMenu.ElemIndex);
							// A block that is not a model shows no approximation items.
							if (pObject == null || !(pObject is nmModelInfo))
							{
								ApproximationMenuItemResetDisplayMode(false, null);
								// skip all other handlers
								break;
							}

							nmModelInfo mi = (nmModelInfo)pObject;

							bool isEnable = !mi.isLoop && !IsRunning;

							mniOpenModel.Enabled = isEnable && mi.CanOpen();
							mniCalcModel.Enabled = isEnable;
							mniShowLocation.Enabled = !mi.isLoop && !mi.isEmbedded;
							mniShowModelGUI.Enabled = !mi.isLoop && !mi.isEmbedded;

							ApproximationMenuItemResetDisplayMode(lornetroSettings.ApproximationIsAvailable, mi);

							if (isEnable)
							{
								// Меняем на основе текущего состояния, в соответствующем порядке
								mniApproximationChangeModel.Enabled = true;
								// Change is always offered. Activate, open and update need an
								// existing approximation model.
								mniApproximationActivate.Enabled = mniApproximationOpenModel.Enabled = mniApproximationUpdate.Enabled = mi.ApproximationModel.Exists();
								this.mniApproximationCalcMode.Enabled = mi.ApproximationModel.Exists() && mi.ModelTypeGuid != nmModelTypeGuides.IronPYTHONModel;
								this.mniApproximationCalcMode.Checked = iosoApproximationModelClient.CalcModes.Internal == mi.ApproximationModel.CalcMode;
								// Disconnect is offered whenever a path is stored, even if that
								// file no longer exists.
								this.mniApproximationDisconnect.Enabled = !string.IsNullOrWhiteSpace(mi.ApproximationModel.ModelPath);
								if (mniApproximationActivate.Checked != mi.ApproximationModel.Use)
								{
									mniApproximationActivate.Checked = mi.ApproximationModel.Use;
								}
							}

							// Embedded models have no window, so the ShowModelGUI check mark is
							// left as it was.
							if (mi.isEmbedded)
							{
								break;
							}

							mniShowModelGUI.Checked = mi.ShowGUI && mi.UiMode != nmModelInfo.UiModes.None;
							break;
						}
					}
				}

                // Auto size is turned off so the size computed below is kept.
                if (cmsMenu.AutoSize)
                {
                    this.cmsMenu.AutoSize = false;
                }
				int h = 0;
				int w = 0;

                foreach (ToolStripItem item in cmsMenu.Items)
				{
					// Items with a null Tag always count. Tagged items count only when their Tag
					// is true, so hidden approximation items add no space.
					if (item.Tag == null || item.Tag is bool && (bool)item.Tag)
					{
						h += item.Height + 2;
						using (Graphics g = cmsMenu.CreateGraphics())
						{
							// Width is the text width plus the image list width plus 50 px of
							// padding. A 120 px text with 16 px images gives 186.
							int wi = (int)g.MeasureString(item.Text, item.Font).Width + (cmsMenu.ImageList != null ? cmsMenu.ImageList.ImageSize.Width : 0) + 50;
							if (w < wi)
							{
								w = wi;
							}
						}
					}
				}
				cmsMenu.Size = new Size(w, h);
			}
			finally
			{
				_cmsMenu_Opening_Called = false;
			}
		}

		private void mniApproximationActivate_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_cmsMenu_Opening_Called)
			{
				// Игнорируем моментальное присвоение Checked = false
				return;
			}

			if (_currentChartElemForMenu == null)
				return;

			if (_currentChartElemForMenu.SetAproximationChecked(mniApproximationActivate.Checked, true))
			{
				RaiseElemPropertyChanged((uint)_currentChartElemForMenu.ElemID, (int)nmChartElemCtl.Properties.AproximationUse);
			}
		}

		private void mniApproximationChangeModel_Click(object sender, System.EventArgs e)
		{
			if (_currentChartElemForMenu == null)
				return;

			nmModelInfo modelInfo = (nmModelInfo)m_ProjInfo.ElemFromIndex(_currentChartElemForMenu.ElemIndex);

			nmModelInfo localModelInfo = nmProjInfoCls.ActiveProject.Models[modelInfo.ID];

			// The path is set before CheckCompatible so the check runs against the new file. If
			// the check fails, the old path is put back.
			string newModel = ChooseApproximationModel(modelInfo);
			if (!string.IsNullOrWhiteSpace(newModel))
			{
				string oldApprModelPath = modelInfo.ApproximationModel.ModelPath;
				// Меняем модель как и в случае Create
				modelInfo.ApproximationModel.ModelPath = newModel;

				if (modelInfo.ApproximationModel.CheckCompatible(modelInfo, true))
				{
					// Only a compatible model is copied to the active project's copy of the model.
					modelInfo.ApproximationModel.CopyTo(localModelInfo.ApproximationModel, true);
					RaiseProjInfoChanged();
				}
				else
				{
					modelInfo.ApproximationModel.ModelPath = oldApprModelPath;
				}
			}

			// Refreshed even when the user cancels or the model is rejected.
			_currentChartElemForMenu.UpdateApproximationViewFromBaseModel();
		}

		public void ApproximationModelUpdate(uint modelId, bool showOkMsg, bool isOptimCurrentTaskData)
		{
			nmProjInfoCls prjInfo = nmProjInfoCls.ActiveProject;
			nmModelInfo m = prjInfo.Models[modelId];

			List<List<object>> outData = prjInfo.ApproximationModelCollectData(m, isOptimCurrentTaskData);
			// If there is no data, the approximation model is left untouched.
			if (outData == null)
			{
				nmMessageBox.ShowWarning(nmMUISupport.cs_nmChart_Approximator_Msg_Caption,
							nmMUISupport.cs_nmChart_ApprModelNoDataForUpdate);
				return;
			}
			nmChartElemCtl chartElem = FindElem(m.ID);
			// The callback may run off the UI thread, so the view refresh is marshalled.
			// RaiseApproximationModelUpdated is raised on whatever thread runs the callback.
			m.ApproximationModel.UpdateData(outData, false, (object obj) =>
						{
							// Сбрасываем кэш в зависимости от ожидаемого
							if (InvokeRequired)
							{
								Invoke(new MethodInvoker(chartElem.UpdateApproximationViewFromBaseModel));
							}
							else
							{
								chartElem.UpdateApproximationViewFromBaseModel();
							}

							// Сигнализируем о том, что модель была обновлена
							RaiseApproximationModelUpdated(chartElem.ElemID);
						}, m.GetModelParams(), showOkMsg);
		}

		private void mniApproximationUpdate_Click(object sender, System.EventArgs e)
		{
			if (_currentChartElemForMenu == null)
				return;

			RaiseNeedUpdateApproximationModel(_currentChartElemForMenu.ElemID);
		}

		private void RunApproximizer(string runKeys)
		{
			if (_currentChartElemForMenu == null)
				return;

			nmChartElemCtl chartElemForMenu = _currentChartElemForMenu;

			try
			{
				// Сохраняем всё в папку аппроксиматора, чтобы не смешивать рабочие проекты.
				string logfilename = Guid.NewGuid().ToString("N") + ".log";
				string apprLogFilePath = Path.Combine(iosoApproximationModelClient.ApproximatorFolder, logfilename);
				nmProjInfoCls.ActiveProject.RaiseNeedRunApproximizer(this, new nmProjInfoCls.NeedRunApproximizerEventArgs(runKeys + string.Format(" -{0}:{1}", iosoApproximationModelClient.CommandLineArgument_logfile, logfilename), true,
					(object obj) =>
					{
                         // проверяем есть ли файл
                         if (!File.Exists(apprLogFilePath))
                         {
                             return;
                         }

						 try
						 {
						     string path = null;

						     string[] lines = File.ReadAllLines(apprLogFilePath, Encoding.Default);
						     for (int i = 0; i < lines.Length; i++)
						     {
						         // The created model path is the line right after the marker line.
						         // A marker on the last line yields nothing.
						         if (nmMUISupport.Approximator.Log_Msg_ModelCreated == lines[i] && i + 1 < lines.Length)
						         {
						             path = lines[i + 1];
						             break;
						         }
						     }

						     if (string.IsNullOrWhiteSpace(path))
						     {
						         return;
						     }

						     // после запуска может быть создан немного другой файл и он должен быть
						     string extension = Path.GetExtension(path);
						     // An .acfg result stands for the .exe with the same name, so
						     // C:\m\a.acfg becomes C:\m\a.exe.
						     if (extension.Equals(".acfg", StringComparison.InvariantCultureIgnoreCase))
						     {
						         extension = ".exe";
						         path = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path)) + extension;
						     }
						     // Codes 1, 2 and 3 tell apart a wrong extension, a missing file and
						     // an exception.
						     if (string.Compare(extension, ".exe", true) != 0 &&
						         string.Compare(extension, ".amdl", true) != 0)
						     {
						         nmMessageBox.ShowError(this,
						             "Внутренняя ошибка при работе с аппроксимацией. Обратитесь к разработчику. Код: 1.");
						         return;
						     }

						     if (!File.Exists(path))
						     {
						         nmMessageBox.ShowError(this,
						             "Внутренняя ошибка при работе с аппроксимацией. Обратитесь к разработчику. Код: 2.");
						         return;
						     }

						     nmModelInfo modelInfo = (nmModelInfo)m_ProjInfo.ElemFromIndex(chartElemForMenu.ElemIndex);
						     nmModelInfo localModelInfo = nmProjInfoCls.ActiveProject.Models[modelInfo.ID];
						     modelInfo.ApproximationModel.ModelPath = path;

						     if (modelInfo.ApproximationModel.CheckCompatible(modelInfo, true))
						     {
						         modelInfo.ApproximationModel.CopyTo(localModelInfo.ApproximationModel, true);

						         if (chartElemForMenu.InvokeRequired)
						         {
						             chartElemForMenu.Invoke(new MethodInvoker(chartElemForMenu.UpdateApproximationViewFromBaseModel));
						         }
						         else
						         {
						             chartElemForMenu.UpdateApproximationViewFromBaseModel();
						         }

						     }
						     else
						     {
						         // An incompatible result clears the path instead of restoring the
						         // previous one.
						         modelInfo.ApproximationModel.ModelPath = "";
						     }
						 }
						 catch (Exception ex)
						 {
						     nmMessageBox.ShowError(this, "Внутренняя ошибка при работе с аппроксимацией. Обратитесь к разработчику. Код: 3.\r\nСообщение: " + ex.Message);
						 }
						 finally
						 {
                             // The log is deleted on every path out of the callback except the
                             // early return when it was never created. Delete failures are
                             // ignored.
                             try
                             {
                                 File.Delete(apprLogFilePath);
                             }
                             catch (Exception e)
                             {
                             }
						 }
					}));
			}
			catch (Exception)
			{
			}
		}

		private void mniApproximationOpenProj_Click(object sender, System.EventArgs e)
		{
			// Gives the element ID as the model argument and quotes the project path so spaces
			// survive.
			RunApproximizer(iosoApproximationModelClient.CurrentCommandLineArguments + string.Format(" -{0}:{1} \"{2}\"", iosoApproximationModelClient.CommandLineArgument_model,
				_currentChartElemForMenu.ElemID, ProjInfo.ProjFilePath));
			RaiseProjInfoChanged();
		}

		private void mniApproximationOpenModel_Click(object sender, System.EventArgs e)
		{
			if (_currentChartElemForMenu == null)
				return;

			nmModelInfo modelInfo = (nmModelInfo)m_ProjInfo.ElemFromIndex(_currentChartElemForMenu.ElemIndex);
			// Does nothing when no approximation model file exists.
			if (!modelInfo.ApproximationModel.Exists()) return;

			RunApproximizer(string.Format(" \"{0}\"", modelInfo.ApproximationModel.ModelPath));

			RaiseProjInfoChanged();
		}

		private void mniApproximationShowCompareDialog_Click(object sender, System.EventArgs e)
		{
			if (_currentChartElemForMenu == null)
				return;
			nmModelInfo modelInfo = (nmModelInfo)m_ProjInfo.ElemFromIndex(_currentChartElemForMenu.ElemIndex);

			RaiseElemVerb(modelInfo.ID, (int)nmChartElemCtl.Verbs.Compare);

			_currentChartElemForMenu.UpdateApproximationViewFromBaseModel();
		}

		private void mniApproximationAutoUpdateSettings_Click(object sender, System.EventArgs e)
		{
			if (_currentChartElemForMenu == null)
				return;

			nmModelInfo mi = (nmModelInfo)m_ProjInfo.ElemFromIndex(_currentChartElemForMenu.ElemIndex);

			RaiseElemVerb(mi.ID, (int)nmChartElemCtl.Verbs.AutoUpdate);

			_currentChartElemForMenu.UpdateApproximationViewFromBaseModel();
		}

		private void mniApproximationDisconnect_Click(object sender, System.EventArgs e)
		{
			if (_currentChartElemForMenu == null)
				return;

			nmProjInfoCls m = nmProjInfoCls.ActiveProject;
			nmModelInfo mi = (nmModelInfo)m.ElemFromIndex(_currentChartElemForMenu.ElemIndex);

			mi.ApproximationModel.ModelPath = "";
			mi.ApproximationModel.Data = new List<List<object>>();
			mi.ApproximationModel.DateAmdl = mi.ApproximationModel.DateExe = new DateTime(0);
			mi.ApproximationModel.InParamsCount = mi.ApproximationModel.OutParamsCount = mi.ApproximationModel.PointsCount = 0;
			mi.ApproximationModel.Parameters = null;
			mi.ApproximationModel.Use = false;
			mi.ApproximationModel.AutoUpdate.Use = false;

			// When the element is checked, SetAproximationChecked does the view refresh. Otherwise
			// it is refreshed here.
			if (_currentChartElemForMenu.AproximationChecked)
			{
				_currentChartElemForMenu.SetAproximationChecked(false, true);
			}
			else
			{
				_currentChartElemForMenu.UpdateApproximationViewFromBaseModel();
			}

			RaiseProjInfoChanged();
		}

		private void mniApproximationCalcMode_CheckedChanged(object sender, System.EventArgs e)
		{
			// Setting Checked to false below raises this handler again. The flag makes that nested
			// call return.
			if (mniApproximationCalcMode_CheckedChanged_called)
				return;

			mniApproximationCalcMode_CheckedChanged_called = true;

			try
			{
				if (_currentChartElemForMenu == null)
					return;

				if (!this.mniApproximationCalcMode.Visible || !this.mniApproximationCalcMode.Enabled)
					return;

				nmProjInfoCls m = nmProjInfoCls.ActiveProject;
				nmModelInfo mi = (nmModelInfo) m.ElemFromIndex(_currentChartElemForMenu.ElemIndex);

				if (mniApproximationCalcMode.Checked && mniApproximationCalcMode.Enabled)
				{
					// A missing model file unchecks the item and leaves CalcMode unchanged.
					if (!File.Exists(mi.ApproximationModel.ModelPath))
					{
						this.mniApproximationCalcMode.Checked = false;
						return;
					}

					// Above 2 * 1024 * 1024 = 2,097,152 bytes the user is warned, but the mode is
					// still switched.
					if (new FileInfo(mi.ApproximationModel.ModelPath).Length > 2 * 1024 * 1024)
					{
						nmMessageBox.ShowWarning(nmMUISupportForm.nmChart_nmChartCtl_mniApproximationCalcMode_ToolTipText);
					}
				}

				mi.ApproximationModel.CalcMode = mniApproximationCalcMode.Checked
					? iosoApproximationModelClient.CalcModes.Internal
					: iosoApproximationModelClient.CalcModes.External;

				_currentChartElemForMenu.UpdateApproximationViewFromBaseModel();

				nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.ModelSettings;
			}
			catch (Exception)
			{
			}
			finally
			{
				mniApproximationCalcMode_CheckedChanged_called = false;
			}
		}

		private void mniShowModelGUI_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_mniShowModelGUI_CheckedChanged_called)
				return;

			_mniShowModelGUI_CheckedChanged_called = true;

			try
			{
				if (_currentChartElemForMenu == null)
					return;

				ChangeModelShowGui(_currentChartElemForMenu, mniShowModelGUI.Checked);
			}
			catch (Exception ex)
			{
				SharedLog.AddToLog("nmChartCtl.mniShowModelGUI_CheckedChanged", ex, true);
			}
			finally
			{
				_mniShowModelGUI_CheckedChanged_called = false;
			}
		}

#if false // repeat of nmChartCtl.progressbar.cs, which is built
		private void _progressCalcTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// The progress bar is updated on the UI thread.
			Invoke(new MethodInvoker(() =>
			{
				try
				{
					// A zero StartTime means the statistics were cleared after this tick was
					// queued.
					if (new DateTime(0) == _callStat.StartTime)
					{
						SharedLog.AddToLog("nmChartCtl._progressCalcTimer_Elapsed: " +
										   "_callStat.StartTime уже был сброшен в нулевую дату, обработка отменена.");
						return;
					}

					// Progress is measured in milliseconds since start and capped at Maximum. With
					// Maximum 60000 and 75 s elapsed, the bar stays at 60000.
					int progress = (int)(DateTime.Now - _callStat.StartTime).TotalMilliseconds;

					if (progress > progressBar.Maximum)
						progressBar.Value = progressBar.Maximum;
					else
						progressBar.Value = progress;

					_counter++;
				}
				catch (Exception)
				{
					// Any failure stops the timer, so later ticks do not fail again.
					_progressCalcTimer.Stop();
				}
			}));
		}
#endif

        // Получаем указания выбор картинки отметки модели
        private Image ControlCheckImage(nmChartElemCtl chartElem)
		{
			// Ready shows the "on" image and Error the "off" image. Any other stage, or no
			// element, draws nothing.
			if (chartElem != null && nmModelInfo.ReadinessStages.Ready == chartElem.Stage)
			{
				return _imgCheckOn;
			}

			if (chartElem != null && nmModelInfo.ReadinessStages.CalculationRequired == chartElem.Stage)
			{
				return _imgCheckOff;
		    }

		    return null;
		}

		private void Controls_Paint(object sender, PaintEventArgs e)
		{
			Graphics graph = e.Graphics;

			if (!(sender is nmChartPanel))
			{
				SharedLog.AddToLog("ASSERT! Controls_Paint - ожидается nmChartPanel в sender!");
			}

			// The sender is expected to be an nmChartPanel whose parent is an nmChartElemCtl.
			Image img = ControlCheckImage((nmChartElemCtl)((nmChartPanel)sender).Parent);
			if (img == null)
				return;

			int imgW = img.Width;
			int imgH = img.Height;

			Rectangle destRect = new Rectangle(_leftPosCheckImg, _topPosCheckImg, imgW, imgH);
			DrawCheckmarkWithClip(graph, destRect, img);
		}
	}

#if false // repeat of nmCircle.cs, which is built
	internal class nmCircle
	{
		public static int Radius = 4;
		/// <summary>
		/// Delta takes Radius's value when the type is initialised. A later change to Radius does
		/// not change it.
		/// </summary>
		private static int Delta = Radius;

		private static SolidBrush brush = new SolidBrush(Color.Black);
		private static SolidBrush selBrush = new SolidBrush(Color.CornflowerBlue);
		private static Pen pen = new Pen(Color.Black, 1);

		private nmProjInfoElemIndex from;
		private nmProjInfoElemIndex to;
		private Point center;
		private nmChartElemCtl ctl;

		public Point lastScrollLocation = Point.Empty;
		public Point Origin;
		public PolyLine line;

		public nmCircle()
		{
		}

		public nmCircle(Point center)
		{
			this.center = center;
		}

		public nmCircle(Point center, nmProjInfoElemIndex @from, nmProjInfoElemIndex to)
		{
			this.center = center;
			this.@from = @from;
			this.to = to;
		}


		public nmProjInfoElemIndex From
		{
			get { return from; }
			set { from = value; }
		}

		public nmProjInfoElemIndex To
		{
			get { return to; }
			set { to = value; }
		}

		public Point Center
		{
			get { return center; }
			set { center = value; }
		}

		private bool bSelected;

		public bool Selected
		{
			get { return bSelected; }
			set
			{
				// Setting true also selects line, which must then be non-null. Setting false
				// leaves line selected.
				bSelected = value;
				if (value)
					line.Selected = true;
			}
		}

		public void Draw(Graphics g, Point ScrollPos)
		{
			Draw(g, bSelected ? selBrush : brush, ScrollPos, true);
		}

		public void Draw(Graphics g, Brush br, Point ScrollPos, bool bDrawFrame)
		{
			// The bounding box is 2 * Radius wide, centred on center plus the scroll offset.
			// Center (100,50) with scroll (-10,0) gives an 8x8 box at (86,46).
			g.FillEllipse(br,
				center.X - Radius + ScrollPos.X, center.Y - Radius + ScrollPos.Y, 2 * Radius, 2 * Radius);
			if (bDrawFrame)
				g.DrawEllipse(pen,
					center.X - Radius + ScrollPos.X, center.Y - Radius + ScrollPos.Y, 2 * Radius, 2 * Radius);
		}


		public void Erase(Graphics g, Point ScrollPos)
		{
			using (SolidBrush erbr = new SolidBrush(Color.White))
			{
				Draw(g, erbr, ScrollPos, false);
			}
		}

		public bool PointOverNode(Point pt, Point ScrollPos)
		{
			Rectangle r =
				new Rectangle(
					center.X - Radius + ScrollPos.X, center.Y - Radius + ScrollPos.Y, 2 * Radius, 2 * Radius);

			// Rectangle.Contains excludes the right and bottom edges of the box.
			return r.Contains(pt);
		}

		public override bool Equals(Object obj)
		{
			if (obj == null)
			{
				return false;
			}

			// Если класс другой
			if (GetType() != obj.GetType())
			{
				return false;
			}

			// приводим тип
			return Math.Abs(center.X - ((nmCircle)obj).Center.X) <= Delta &
				   Math.Abs(center.Y - ((nmCircle)obj).Center.Y) <= Delta;
		}

		public override int GetHashCode()
		{
			return center.X | center.Y << 16;
		}

		public void BindToControl(nmChartElemCtl ctl)
		{
			this.ctl = ctl;
			ctl.Move += OnControlMove;
			// Origin keeps the control's location at the moment of binding.
			Origin = ctl.Location;
		}

		public void MoveX(int delta)
		{
			center.X += delta;
		}

		public void MoveY(int delta)
		{
			center.Y += delta;
		}

		public void OnControlMove(Object sender, EventArgs args)
		{

		}
	}
#endif
}
