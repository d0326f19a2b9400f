/*
 * Keeps an ordered list of chart calculation nodes that callers can add to, count, index, clear
 * and search. Each lookup scans the list in insertion order and returns the first node matching a
 * model ID plus a host name, CPU definition or core ID, or null if none matches. getCpuState
 * merges the background colours of all nodes on one CPU into a single state colour.
 */
using System;

namespace nmChart;
public class CalcNodes
{
    /// <summary>
    /// Holds only CalcNodeModelBase objects, because Add takes nothing else, so the casts on read
    /// cannot fail.
    /// </summary>
    private System.Collections.ArrayList _alCalcNodes;
    public CalcNodes()
    {
        _alCalcNodes = new System.Collections.ArrayList();
    }
    public void Add(CalcNodeModelBase cnmb)
    {
        // No duplicate check is made, so the FindNode overloads return whichever equal node was
        // added first.
        _alCalcNodes.Add(cnmb);
    }
    public CalcNodeModelBase AddNew(UInt32 iModelID,
                             UInt32 iCoreID,
                             string sHostName,
                             System.Drawing.Color clrBackGround,
                             System.Drawing.Color clrForeGround,
                             System.Drawing.Font fntTextFont,
                             string sText,
                             nmProjInfo.nmCPUDef cpuDef,
                             System.Guid guidModelType,
                             System.Windows.Forms.Button viewerButton,
                             string max_node_width)
    {
        // The new node is appended and also returned, so the caller can keep using that same
        // instance.
        CalcNodeModelBase cnmb = new CalcNodeModelBase(iModelID, iCoreID,
               sHostName, clrBackGround, clrForeGround, fntTextFont, sText,
               cpuDef, guidModelType, viewerButton, max_node_width);
        Add(cnmb);
        return cnmb;
    }
    public void ClearAll()
    {
        _alCalcNodes.Clear();
    }
    public int Count
    {
        get { return _alCalcNodes.Count; }
    }
    public CalcNodeModelBase FindNode(UInt32 iModelID, string sHostName)
    {
        for (int i = 0; i < _alCalcNodes.Count; i++)
        {
            CalcNodeModelBase cmsb = (CalcNodeModelBase)_alCalcNodes[i];
            if (cmsb.ModelID == iModelID &&
                cmsb.HostName == sHostName)
            {
                return cmsb;
            }
        }
        return null;
    }
    public CalcNodeModelBase FindNode(UInt32 modelID, nmProjInfo.nmCPUDef cpuDef)
    {
        for (int i = 0; i < _alCalcNodes.Count; i++)
        {
            CalcNodeModelBase cnmb = (CalcNodeModelBase)_alCalcNodes[i];
            // Matching relies on IsEqualCPU rather than reference equality, so a separate but
            // equal CPU definition still finds the node.
            if (cnmb.ModelID == modelID &&
                cnmb.CpuDef.IsEqualCPU(cpuDef))
            {
                return cnmb;
            }
        }
        return null;
    }
    public CalcNodeModelBase FindNode(UInt32 modelID, UInt32 coreID)
    {
        for (int i = 0; i < _alCalcNodes.Count; i++)
        {
            CalcNodeModelBase cnmb = (CalcNodeModelBase)_alCalcNodes[i];
            if (cnmb.ModelID == modelID &&
                cnmb.CoreID == coreID)
            {
                return cnmb;
            }
        }
        return null;
    }
	public System.Drawing.Color getCpuState(nmProjInfo.nmCPUDef cpuDef)
	{
		// Finished is the result when no node uses this CPU or none of them is running or waiting.
		System.Drawing.Color clrRetColor = nmMUI.nmMUISupport.clrChartColorFinishedForModel;
		for (int i = 0; i < _alCalcNodes.Count; i++)
		{
			CalcNodeModelBase cnmb = (CalcNodeModelBase)_alCalcNodes[i];
			if (cnmb.CpuDef.IsEqualCPU(cpuDef) == false)
				continue;
			// Running outranks everything and ends the scan. For example, if nodes show waiting
			// and then running, the result is running, while waiting plus finished gives waiting.
			if (nmMUI.nmMUISupport.clrChartColorRunningForModel == cnmb.BackGround)
				return nmMUI.nmMUISupport.clrChartColorRunningForModel;
			if (nmMUI.nmMUISupport.clrChartColorWaitingForModel == cnmb.BackGround)
				clrRetColor = nmMUI.nmMUISupport.clrChartColorWaitingForModel;
		}
		return clrRetColor;            
	}
	public CalcNodeModelBase Item(int iIndex)
    {
        // An index outside 0 to Count minus one makes ArrayList throw ArgumentOutOfRangeException.
        return (CalcNodeModelBase)_alCalcNodes[iIndex];
    }
}
