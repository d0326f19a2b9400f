// Members of nmStatusCtl that its other files (and nmMainCtl) call but the first commit holds no body for:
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
        private void EnableTermBut() { mainStatus.EnableTermBut(); }

        private void DisableTermBut() { mainStatus.DisableTermBut(); }

        private void SwitchTermTextToTryRest() { mainStatus.SwitchTermTextToTryRest(); }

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
