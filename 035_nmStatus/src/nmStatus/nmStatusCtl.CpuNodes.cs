/*
 * Handles change events from cpuNodes and the navigation buttons of the status control, and starts
 * or stops the NetworksManager chart. When the process maximum, project mode or project info
 * changes, the handler refreshes the control's parts from the shared m_ProjInfo. Mode and info
 * changes then ask the host to update the status bar. Button handlers only raise navigation
 * events, and the choice between them depends on the run state.
 */
using System;
using System.Windows.Forms;

using System.ServiceModel;
using nmShared;
using nmSharedConst;
using nmProjInfo;
using nmChart;
using nmGraphs;
using norteNo;
using nmMUI;
using nmMUISupport = nmMUI.nmMUISupport;
using nmRegMUIConst;

namespace nmStatus
{
	public partial class nmStatusCtl : UserControl, IDetailControl, IUserLogInterface
	{
		private void cpuNodes_ProcessesMaxChanged(object sender, EventArgs e)
		{
			calcStatusPmUpdate();
			chartPm.ProjInfoUpdate(m_ProjInfo);

			// Stays 0 for any UI type other than Parametric or OptimAuto, so modelsProcessesStatus
			// then gets no selected task.
			uint nSelectedTask = 0;
			if (UiType == StatusShowUiType.Parametric)
			{
				nSelectedTask = m_ProjInfo.idCurrentParamTask;
			}

			if (UiType == StatusShowUiType.OptimAuto)
			{
				nSelectedTask = m_ProjInfo.Tasks.SelectedTask.ID;
			}

			modelsProcessesStatus.ProjInfoUpdate(m_ProjInfo, nSelectedTask);
		}

		private void cpuNodes_ProjectModeChanged(object sender, EventArgs e)
		{
			// The new mode is written onto the task before ProjInfoUpdate below, so the refresh
			// already sees it.
			if (isOptimGUI) //NM, Optimtask
			{
				if (m_ProjInfo != null && m_ProjInfo.Tasks.SelectedExists)
				{
					m_ProjInfo.Tasks.SelectedTask.CurrentProjMode = m_ProjInfo.Mode;
				}
			}
			else if (isParamGUI) //PS
			{
				if (m_ProjInfo != null)
				{
					nmParametricTask study = m_ProjInfo.GetCurrentParametricStudy();
					// A study whose ID equals this fixed constant is always put in NM mode; every
					// other study copies the project's mode.
					if (4294967293u == study.ID)
					{
						//NM
						study.Task.CurrentProjMode = nmProjectMode.NM;
					}
					else
					{
						//PS
						study.Task.CurrentProjMode = m_ProjInfo.Mode;
					}
				}
			}

			// The full refresh comes first so that SetCurStudyType and the status bar work from
			// the updated project info.
			ProjInfoUpdate(ref m_ProjInfo);
			SetCurStudyType(m_enmStatusShowUiType, true);
			RaiseOnUpdateStatusBarNeed();
		}

		public delegate void UpdateOnNewProtocolPointDelegate(int callNum);

		public delegate void OnUpdateStatusBarNeedEventHandler();
		private void cpuNodes_ProjInfoChanged(object sender, EventArgs e)
		{
			ProjInfoUpdate(ref m_ProjInfo);
			RaiseOnUpdateStatusBarNeed();
		}

		private void pbGotoParamStudies_Click(object sender, EventArgs e)
		{
			RaiseOnShowParamStudies();
		}

		private void pbGotoOptimTask_Click(object sender, EventArgs e)
		{
			// Settings open only when nothing is running; Running and Paused both lead to the
			// results view.
			if (isRunning == nmStatusRunningState.NotRunning)
			{
				RaiseOnShowOptimTaskSettings();
			}
			else
			{
				RaiseOnShowOptimTaskResults();
			}
		}

		private void rbModelDataTableDisplayParams_CheckedChanged(object sender, EventArgs e)
		{
			UpdateModelDataTableDisplayedParams();
		}

		private void pbGotoParamStudy_Click(object sender, EventArgs e)
		{
			RaiseOnSelectMainNvgCtrlNeed(nmNvgState.GOTO_PARAM_STUDY);
		}

		private void SplcModelLinks_SplitterMoved(object sender, SplitterEventArgs e)
		{
			SaveSplitterLayout();
		}

		public enum nmStatusRunningState {NotRunning, Running, Paused}

		/// <summary>
		/// Останавливает индикацию/обновление графика NetworksManager
		/// </summary>
		public void StopChartNM(bool finished)
		{
			// This call only logs; chartNm is stopped whatever IsParallelMode returns.
			SharedLog.AddToLogAssertIf("nmStatusCtl.StopChartNM. Только для NM!", IsParallelMode());
			chartNm.StopStatus(finished);
		}

		/// <summary>
		/// Запускает индикацию/обновление графика NetworksManager (для состояния Counting)
		/// </summary>
		public void StartChartNM()
		{
			SharedLog.AddToLogAssertIf("nmStatusCtl.StartChartNM. Только для NM!", IsParallelMode());
			chartNm.StartStatus();
		}
	}
}
