/*
 * Connects events raised by the status, parametric-study and result controls to handlers on the
 * main control, and releases owned dialogs and components on disposal. Most status handlers shown
 * here press a navigation button for a page. Some then cast the detail control registered at that
 * page index to its concrete type and open a sub-page on it. The rest forward to the core, the
 * status bar refresh or the project info refresh.
 */
using System;
using System.Windows.Forms;
using Newtonsoft.Json;


using nmCore;
using nmChart;
using nmDetail;
using nmGrid;
using nmNvgPnl;
using nmParamStudies;
using nmResult;
using nmSharedConst;
using nmStatus;
using nmTaskSetting;
using nmWinControls;
using SolvaTra;
using nmShared2;

namespace nmMain
{
  public partial class nmMainCtl : System.Windows.Forms.UserControl
  {
    #region Методы основные

    /// <summary>
    /// Must run only once: each += adds another subscription, so a repeated call would make every
    /// handler fire once per call.
    /// </summary>
    private void InitStatusCtlEvents()
      {
          StatusCtl.CurrentPointsComplete += m_scStatus_CurrentPointsComplete;
          StatusCtl.OnTermModels += m_scStatus_OnTermModels;
          StatusCtl.OnAbnormalModel += m_scStatus_OnAbnormalModel;
          StatusCtl.OnCurProgressChanged += m_scStatus_OnCurProgressChanged;
          StatusCtl.BreakCalculation += m_scStatus_BreakCalculation;
          StatusCtl.OnStartStopCalcProcessInvited += m_scStatus_OnStartStopCalcProcessInvited;
          StatusCtl.hProjInfoChanged += m_scStatus_hProjInfoChanged;
          StatusCtl.OnShowCPUSettings += m_scStatus_OnShowCPUSettings;
          StatusCtl.OnShowOptimAlgSettings += m_scStatus_OnShowOptimAlgSettings;
          StatusCtl.OnShowOptimTaskSettings += m_scStatus_OnShowOptimTaskSettings;
          StatusCtl.OnShowOptimTaskResults += m_scStatus_OnShowOptimTaskResults;
          StatusCtl.OnShowParamStudies += m_scStatus_OnShowParamStudies;
          StatusCtl.OnSelectMainNvgCtrlNeed += m_scStatus_OnSelectMainNvgCtrlNeed;
          StatusCtl.hOnUpdateStatusBarNeed += m_scStatus_hOnUpdateStatusBarNeed;
          StatusCtl.ShowModelGUIChanded += m_scStatus_ShowModelGUIChanded;
      }

    private void InitParametricCtlEvents()
    {
        ParamStudiesCtl.OnStartStopCalcProcessInvited += _Parametric_OnStartStopCalcProcessInvited;
    }
    private void InitResultCtlEvents()
    {
        ResultCtl.OnStarParametricRecalcProcessInvited += _Result_OnStartStopCalcProcessInvited;
    }

    /// <summary>
    /// Moves the navigation panel selection to the page state the status control requests.
    /// </summary>
    private void m_scStatus_OnSelectMainNvgCtrlNeed(nmNvgState state)
    {
        nmNvgPnlCtl1.SetSelectedID(state);
    }


    /// <summary>
    /// Passes the model id and visibility flag unchanged to the core; sender is not used.
    /// </summary>
    private void m_scStatus_ShowModelGUIChanded(object sender, uint idModel, bool value)
    {
        m_Core.SetShowModelGUI(idModel, value);
        
    }

    private void m_scStatus_hOnUpdateStatusBarNeed()
    {
        sbrPnlCpuCountUpdate();
    }

    private void m_scStatus_OnShowCPUSettings()
    {
      // The cast assumes the detail control at the project page index is a nmProjSettingsCtl; any
      // other type there throws InvalidCastException.
      nmNvgPnlButtonPress(nmNvgState.nvgProjPg);
      ((nmProjSettings.nmProjSettingsCtl)(nmDetailCtl1.ControlByIndex(nmNvgState.nvgProjPg))).ShowCPUSettingsPage();
    }

    private void m_scStatus_OnShowOptimAlgSettings(object sender, System.EventArgs args)
    {
      // Same pattern as the CPU handler: after switching to the task page, the control at that
      // index must be a nmTaskSettingCtl or the cast throws.
      nmNvgPnlButtonPress(nmNvgState.nvgOptimTask);
      ((nmTaskSettingCtl)(nmDetailCtl1.ControlByIndex(nmNvgState.nvgOptimTask))).OptimAlgSettingsPage();
    }

    /// <summary>
    /// Only switches page, unlike the algorithm-settings handler, which also opens a sub-page.
    /// </summary>
    private void m_scStatus_OnShowOptimTaskSettings(object sender, System.EventArgs args)
    {
      nmNvgPnlButtonPress(nmNvgState.nvgOptimTask);
    }

    private void m_scStatus_OnShowOptimTaskResults(object sender, System.EventArgs args)
    {
      nmNvgPnlButtonPress(nmNvgState.nvgOptimTaskResult);
    }

    private void m_scStatus_OnShowParamStudies(object sender, System.EventArgs args)
    {
      nmNvgPnlButtonPress(nmNvgState.nvgPS);
    }

    private void m_scStatus_hProjInfoChanged(object sender, System.EventArgs e)
    {
      ProjInfoUpdate();
    }
    #endregion

    #region Освобождение ресурсов

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
        // Runs whether or not disposing is true. The handler is detached before Dispose, and the
        // static reference is cleared so later code does not reach a disposed dialog.
        if (nmProjSettings.plm.PlmTableDlg.ActiveDialog != null)
        {
            nmProjSettings.plm.PlmTableDlg.ActiveDialog.NeedApplyParamValues -=
                PlmTableDlg_NeedApplyParamValues;
            nmProjSettings.plm.PlmTableDlg.ActiveDialog.Dispose();
            nmProjSettings.plm.PlmTableDlg.ActiveDialog = null;
        }

        // Nulling the field makes a repeated Dispose call skip this block.
        if (_dlgPathReplacer != null)
        {
            _dlgPathReplacer.Dispose();
            _dlgPathReplacer = null;
        }

        // components is released only on explicit disposal, following the standard dispose
        // pattern.
        if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }
    #endregion



  };
}
