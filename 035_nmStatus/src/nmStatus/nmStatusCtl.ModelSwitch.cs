// Members of nmStatusCtl that nmMainCtl calls on the core's model events: a model starts, ends its
// calculation, or waits to reconnect. In parallel mode the nodes of the chart (chartPm) show it, else the
// model list of calcStatusNm, as StopStatus does.
using System;
using System.Windows.Forms;
using nmChart;
using nmProjInfo;
using nmShared;
using nmThreadCore;
using nmSharedConst;
using SolvaTra;

namespace nmStatus
{
    public partial class nmStatusCtl
    {
        public void SwitchStatusToRun(int iModelID, nmCPUDef cpuDef, nmModelInfo model, object additionalInfo)
        {
            if (!IsParallelMode())
            {
                calcStatusNm.Invoke(new UpdateModelStatusDelegate(calcStatusNm.UpdateModelStatus), new object[] { (long)iModelID, nmModelModeStatus.mcmRunning, additionalInfo });
                return;
            }
            for (int i = 0; i < chartPm.Nodes.Count; i++)
            {
                CalcNodeModelBase node = chartPm.Nodes.Item(i);
                if (node.ModelID != (uint)iModelID || (cpuDef != null && !node.CpuDef.IsEqualCPU(cpuDef)))
                    continue;
                node.Status = nmModelModeStatus.mcmRunning;
                node.BackGround = iosoColor.clrChartColorRunningForModel;
                UpdateNodeText(node, TimeSpan.Zero);
                modelsProcessesStatus.UpdateStatus(node.ModelID, node.ConnectionSettingsUID, node.CoreID, node.Status, additionalInfo);
            }
            chartPm.Refresh();
        }

        public void SwitchStatusToStopped(int iModelID, nmCPUDef cpuDef, nmModelInfo model, nmTmpProjInfo curVals)
        {
            if (IsParallelMode())
                SwitchStatusToWait(iModelID, cpuDef);
            else
                calcStatusNm.Invoke(new UpdateModelStatusDelegate(calcStatusNm.UpdateModelStatus), new object[] { (long)iModelID, nmModelModeStatus.mcmShutdown, null });
        }

        /// <summary>info: the model id, the core that reconnects and the error code of the lost connection.</summary>
        public void SwitchStatusToWaitReconnect(string connectionUID, (int modelID, nmThreadCoreCls core, int errCode) info)
        {
            if (!IsParallelMode())
            {
                calcStatusNm.Invoke(new UpdateModelStatusDelegate(calcStatusNm.UpdateModelStatus), new object[] { (long)info.modelID, nmModelModeStatus.mcmWaitReconnect, info.errCode });
                return;
            }
            for (int i = 0; i < chartPm.Nodes.Count; i++)
            {
                CalcNodeModelBase node = chartPm.Nodes.Item(i);
                if (node.ModelID != (uint)info.modelID || node.ConnectionSettingsUID != connectionUID)
                    continue;
                node.Status = nmModelModeStatus.mcmWaitReconnect;
                node.BackGround = info.errCode != 24 ? iosoColor.clrChartColorWaitReconnect : iosoColor.clrChartColorWaitReconnectSchedule;
                modelsProcessesStatus.UpdateStatus(node.ModelID, node.ConnectionSettingsUID, node.CoreID, node.Status, info.errCode);
            }
            chartPm.Refresh();
        }
    }
}
