// Members of nmStatusCtl that its other files (and nmMainCtl) call:
// the terminate button and its text belong to the process status (mainStatus), the model nodes to the
// parallel-mode chart (chartPm), and the handlers pass the events of the sub-controls on to this
// control's own events.
using System;
using System.Drawing;
using nmChart;
using nmProjInfo;
using nmShared;
using nmSharedConst;

namespace nmStatus
{
    public partial class nmStatusCtl
    {
        public void EnableTermBut() { mainStatus.EnableTermBut(); }

        public void DisableTermBut() { mainStatus.DisableTermBut(); }

        public void SwitchTermTextToTryRest() { mainStatus.SwitchTermTextToTryRest(); }

        public void SetTotalVal(nmTaskExecuteInfo elExecLimit, bool bStartTimer = false) { mainStatus.SetTotalVal(elExecLimit, bStartTimer); }

        public void SetCurVal(int iCurIter, int iCurParOptPnt) { mainStatus.SetCurVal(iCurIter, iCurParOptPnt); }

        public void ClearModelList() { calcStatusNm.ClearModelList(); }

        /// <summary>Adds a model to the model list of the non-parallel status; iMaxTimeCalcLimit is in seconds, -1 for none.</summary>
        public void AddModel(int modelID, string modelName, long iMaxTimeCalcLimit, nmModelInfo nmi) { calcStatusNm.AddModel(modelID, modelName, iMaxTimeCalcLimit, nmi); }

        /// <summary>
        /// The reverse of StopStatus(false): a paused status runs again and the process status resumes its timer.
        /// </summary>
        public void ContinueStatus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(ContinueStatus));
                return;
            }
            if (isRunning == nmStatusRunningState.Paused)
            {
                isRunning = nmStatusRunningState.Running;
                if (IsParallelMode())
                    timer_iteration.Start();
            }
            mainStatus.ContinueStatus();
        }

        private void SwitchTermTextToTerminate() { mainStatus.SwitchTermTextToTerminate(); }

        /// <summary>
        /// Puts the chart nodes of the model on the core (all cores for a null cpuDef) into the
        /// waiting state, as the end of a calculation does for the nodes that are not working.
        /// </summary>
        public void SwitchStatusToWait(int iModelID, nmCPUDef cpuDef)
        {
            for (int i = 0; i < chartPm.Nodes.Count; i++)
            {
                CalcNodeModelBase node = chartPm.Nodes.Item(i);
                if (node.ModelID != (uint)iModelID || (cpuDef != null && !node.CpuDef.IsEqualCPU(cpuDef)))
                    continue;
                node.Status = nmModelModeStatus.mcmWaiting;
                node.BackGround = iosoColor.clrChartColorWaitingForModel;
                node.StatusText = "";
                modelsProcessesStatus.UpdateStatus(node.ModelID, node.ConnectionSettingsUID, node.CoreID, node.Status, null);
            }
            chartPm.Refresh();
        }

        /// <summary>The node shows its calculation time in whole seconds, e.g. "00:01:05".</summary>
        private void UpdateNodeText(CalcNodeModelBase node, TimeSpan calcTime)
        {
            node.CalcTime = calcTime;
            node.Text = new TimeSpan(calcTime.Days, calcTime.Hours, calcTime.Minutes, calcTime.Seconds).ToString();
        }

        /// <summary>The mode buttons are drawn grey while they are disabled.</summary>
        private void tsbModeUpdateColors()
        {
            foreach (var button in new[] { nvgBtnModeOptim, nvgBtnModeParam, nvgBtnModeSelective })
            {
                button.ForeColor = button.Enabled ? SystemColors.ControlText : SystemColors.GrayText;
                button.Invalidate();
            }
        }

        private void mainStatus_OnAbnModel(nmCPUDef cpuDef, bool bDontConfirm)
        {
            RaiseOnAbnormalModel(cpuDef, bDontConfirm);
        }

        private bool mainStatus_OnTermModel(nmCPUDef cpuDef, bool bTerm)
        {
            return RaiseOnTermModels(cpuDef, bTerm);
        }

        private void nmPrcssStatus_OnCurProgressChanged(int iMin, int iMax, int iCurVal)
        {
            RaiseOnCurProgressChanged(iMin, iMax, iCurVal);
        }
    }
}
