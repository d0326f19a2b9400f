/*
 * A WinForms user control that shows and edits a loaded project's calculation mode, which is
 * sequential or parallel, and its maximum number of parallel processes. ProjInfoUpdate hands the
 * control its project. The ProjectMode setter writes a new mode back to that project,
 * reinitialises its processes, redraws the mode switcher, the enabled states and the warning
 * icons, and then raises events. SetGUIType chooses which controls are visible for the status UI
 * kind and reloads the process-count spinner through InitCPUGuiBase. A spinner edit is copied into
 * the project before ProcessesMaxChanged is raised, and the two settings buttons only raise events
 * for the host to handle.
 */
using System;
using System.Windows.Forms;
using nmProjInfo;
using static nmStatus.nmStatusCtl;
using nmShared;
using norteNo;
using nmSharedConst;

namespace nmStatus
{
 public partial class lornetroCpuNodesCtl : UserControl
 {
  protected nmProjInfoCls _projInfo = null;
  private nmProjectMode _projectMode = nmProjectMode.nmPM_sequential;
  /// <summary>
  /// Re-entrancy guard for the ProjectMode setter: while one set is running, any nested set is
  /// ignored silently.
  /// </summary>
  private bool _ProjectMode_set_called = false;
  private nmStatusRunningState _isRunning = nmStatusRunningState.NotRunning;
  private static int MaxCalcNodesLimit = nmMultiCPUConsts.iMaxCPUNum;
  private StatusShowUiType m_enmStatusShowUiType;
  /// <summary>
  /// Set while InitCPUGuiBase assigns the spinner's bounds and value, so that
  /// nudProcessesMax_ValueChanged does not treat those assignments as user edits.
  /// </summary>
  private bool _ignore_nudProcessesMax_ValueChanged = false;

  /// <summary>
  /// When true, the ProjectMode setter still updates the project and the controls but raises
  /// neither ProjectModeChanged nor ProjInfoChanged.
  /// </summary>
  public bool FreeseProjectModeEvents = false;
  public event EventHandler ProjInfoChanged;
  protected void RaiseProjInfoChanged()
  {
   if (null != ProjInfoChanged)
    ProjInfoChanged(this, EventArgs.Empty);
  }
  public event EventHandler ProjectModeChanged;
  private void RaiseProjectModeChanged()
  {
   if (null == ProjectModeChanged)
    return;
   ProjectModeChanged(this, EventArgs.Empty);
  }
  public event EventHandler ProcessesMaxChanged;
  private void RaiseProcessesMaxChanged()
  {
   if (null == ProcessesMaxChanged)
    return;
   MTDelegate.Invoke(ProcessesMaxChanged, new object[] { this, EventArgs.Empty });
  }

  public event EventHandler OnShowCPUSettings;
  protected virtual void RaiseOnShowCPUSettings()
  {
   if (null != OnShowCPUSettings)
    MTDelegate.Invoke(OnShowCPUSettings, new object[] { this, EventArgs.Empty });
  }

  public event EventHandler OnShowOptimAlgSettings;
  private void RaiseOnShowOptimAlgSettings()
  {
   if (null != OnShowOptimAlgSettings)
    MTDelegate.Invoke(OnShowOptimAlgSettings, new object[] { this, EventArgs.Empty });
  }

  public lornetroCpuNodesCtl()
  {
   InitializeComponent();
   InitTextValues();
  }

  private void InitTextValues()
  {
   lblCPU.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TabPage_tbpCPU_Text;
   pbCPUSettings.Text = nmMUI.nmMUISupportForm.SolvaTra_nmPrcssStatus_pbCPUSettings_Text;
   lblOptimAlgChoose.Text = nmMUI.nmMUISupportForm.SolvaTra_nmPrcssStatus_lblOptimAlgChoose_Text;
   lblOptimAlgPM.Text = nmMUI.nmMUISupportForm.SolvaTra_nmPrcssStatus_lblOptimAlgPM_Text;
   lblOptimAlgNM.Text = nmMUI.nmMUISupportForm.SolvaTra_nmPrcssStatus_lblOptimAlgNM_Text;
  }

  /// <summary>
  /// A null project is stored and nothing is redrawn. An unchanged mode only redraws the controls.
  /// A different mode goes through the ProjectMode setter, which also reinitialises processes and
  /// raises events.
  /// </summary>
  public void ProjInfoUpdate(nmProjInfoCls projInfo)
  {
   _projInfo = projInfo;
   if (null == projInfo) return;// проекта не загружено
   if (ProjectMode == projInfo.Mode) // отобразить настройки режимов в элементах управления
    ResetOptimModeSwitcher();
   else // установить настройки режимов из projInfo
    ProjectMode = projInfo.Mode;
  }

  private bool IsParallelMode()
  {
   return nmProjectMode.nmPM_parallel == ProjectMode;
  }

  public nmProjectMode ProjectMode
  {
   get { return _projectMode; }
   set
   {
    if (_ProjectMode_set_called) return;
    _ProjectMode_set_called = true;
    try
    {
     // A repeated value returns here without raising events, and the finally block still clears
     // the guard.
     if (_projectMode == value)
      return;
     _projectMode = value;
     // With no project loaded, only the field changes and the controls are not redrawn.
     if (null == _projInfo) return;
     _projInfo.Mode = value;
     _projInfo.ReinitProcesses();
     ResetOptimModeSwitcher();
     if (!FreeseProjectModeEvents)
     {
      RaiseProjectModeChanged();
      RaiseProjInfoChanged();
     }
    }
    finally
    {
     _ProjectMode_set_called = false;
    }
   }
  }

  public nmStatusRunningState isRunning
  {
   get { return _isRunning; }
   // Each assignment recomputes the enabled states, so a running state disables the spinner, the
   // CPU settings button and the mode switcher.
   set
   {
    _isRunning = value;
    ResetControlsEnabled();
   }
  }

  public void SetGUIType(StatusShowUiType uiType)
  {
   m_enmStatusShowUiType = uiType;

   // The Parametric UI type hides the algorithm label and its settings button, and OptimManual
   // hides the CPU settings button.
   lblOptType.Visible = lblOptimAlgChoose.Visible = pbOptimAlgSettings.Visible = !isParamGUI;

   pbCPUSettings.Visible = !isManualGUI;

   InitCPUGuiBase();

   WarningRevisible();
  }

  public bool isManualGUI
  {
   get { return StatusShowUiType.OptimManual == m_enmStatusShowUiType; }
  }
  public bool isParamGUI
  {
   get { return StatusShowUiType.Parametric == m_enmStatusShowUiType; }
  }

  public bool isTaskGUI
  {
   get { return StatusShowUiType.OptimAuto == m_enmStatusShowUiType; }
  }

  /// <summary>
  /// True for both the OptimManual and the OptimAuto UI types.
  /// </summary>
  public bool isOptimGUI
  {
   get
   {
    if (isManualGUI)
     return true;

    return isTaskGUI;
   }
  }

  public bool isSelectiveGUI
  {
   get { return StatusShowUiType.Selective == m_enmStatusShowUiType; }
  }

  /// <summary>
  /// Returns 1 in sequential mode or when the CPU list is null; otherwise it counts the entries
  /// with bUsed set, for example 3 marked entries out of 8 give 3, and no marked entries give 0.
  /// </summary>
  private int GetCPUCount()
  {
   if (!IsParallelMode())
    return 1;

   if (null == _projInfo._alCPUArr)
    return 1;

   int iCount = 0;

   for (int i = 0; i < _projInfo._alCPUArr.Count; i++)
    if (((nmCPUDef)_projInfo._alCPUArr[i]).bUsed)
     iCount++;
   return iCount;
  }

  public void InitCPUGuiBase()
  {
   // The previous flag value is saved and restored rather than cleared, so a nested call leaves an
   // outer suppression in place.
   bool ignore_nudProcessesMax_ValueChanged = _ignore_nudProcessesMax_ValueChanged;
   _ignore_nudProcessesMax_ValueChanged = true;
   try
   {
    ResetControlsEnabled();
    int iCount = GetCPUCount();// количество ядер процессора, которое разрешено использовать
    // The bounds are set before Value; Value is 1 with no project or in sequential mode, otherwise
    // it is the project's MaxProcesses.
    nudProcessesMax.Minimum = 1;
    nudProcessesMax.Maximum = MaxCalcNodesLimit;// все ядра ПП при LORNETRO и меньше - ноды сервера оптимизации (узла)
    nudProcessesMax.Value = null == _projInfo || _projInfo.Mode == nmProjectMode.nmPM_sequential ? 1 : _projInfo.ModelsProcesses.MaxProcesses;
    WarningRevisible();
   }
   catch (Exception Err)
   {
    // Errors are logged and not rethrown, and the finally block still restores the flag.
    nmProjInfoCls.AddToLog("lornetroCpuNodesCtl.InitCPUGuiBase", Err, true);
   }
   finally
   {
    _ignore_nudProcessesMax_ValueChanged = ignore_nudProcessesMax_ValueChanged;
   }
  }

  private void WarningRevisible()
  {
   // отбражение иконки активации сервера оптимизации
   picUseSOpt.Visible = null != _projInfo &&
    _projInfo.Tasks.SelectedTask != null &&
    _projInfo.Tasks.SelectedTask.Algorithms != null &&
    _projInfo.Tasks.SelectedTask.Algorithms.CurrentAlgID == nmTaskAlgorithms.IOSOAlgID &&
    3 == nmActivationHelper.GetOptimType() &&
    nmRegInfo.ActiveRegInfo.IsPartiallyActivation();

   // The limit warning is hidden in sequential mode; in parallel mode it follows the project's
   // IsLimitedWarningPresent.
   if (!IsParallelMode())
    picWarning.Visible = false;
   else
   {
    picWarning.Visible = null != _projInfo && _projInfo.ModelsProcesses.IsLimitedWarningPresent;
   }
  }

  private void ResetOptimModeSwitcher()
  {
   // Enabled is set false here, and ResetControlsEnabled is called later in this method.
   if (m_enmStatusShowUiType == StatusShowUiType.OptimAuto)
   {
    // Блокируем переключатель режимов
    lblOptimModeSwitcher.Enabled = false;
    lblOptimModeSwitcher.Image = global::nmStatus.Properties.Resources.switch_left_only_red2;

   }
   else
   {
    lblOptimModeSwitcher.Image = nmProjectMode.nmPM_sequential == ProjectMode
     ? global::nmStatus.Properties.Resources.switch_left
     : global::nmStatus.Properties.Resources.switch_right;
    lblOptType.Visible = lblOptimAlgChoose.Visible = pbOptimAlgSettings.Visible = !isParamGUI;
   }

   // Empty with no project or selected task. For the LORNETRO algorithm, a PM or NM suffix follows
   // the calculation mode.
   lblOptType.Text = null == _projInfo || null == _projInfo.Tasks.SelectedTask
    ? ""
    : nmTaskAlgorithms.IOSOAlgID == _projInfo.Tasks.SelectedTask.Algorithms.CurrentAlgID
     ? nmTaskAlgorithms.IOSOAlgID + " " + (IsParallelMode() ? "PM" : "NM")
     : _projInfo.Tasks.SelectedTask.Algorithms.CurrentAlgID;

   // Called last so the enabled states and icons match the mode and label text set above; for
   // example, parallel mode with IOSO gives the text IOSOAlgID followed by PM.
   ResetControlsEnabled();
   WarningRevisible();
  }

  private void ResetControlsEnabled()
  {
   // When called from a non-UI thread, for example through an isRunning assignment, the work is
   // marshalled onto the control's thread with a blocking Invoke.
   if (InvokeRequired)
   {
    Invoke(new MethodInvoker(ResetControlsEnabledInternal));
    return;
   }

   ResetControlsEnabledInternal();

  }

  private void ResetControlsEnabledInternal()
  {
   // The process spinner, its label and the CPU button are enabled only with a project loaded, in
   // parallel mode and while not running.
   lblCPU.Enabled = nudProcessesMax.Enabled = pbCPUSettings.Enabled = null != _projInfo && IsParallelMode() && nmStatusRunningState.NotRunning == isRunning;
   lblOptimAlgPM.Enabled = null != _projInfo && IsParallelMode();
   lblOptimAlgNM.Enabled = null != _projInfo && !IsParallelMode();
   pbOptimAlgSettings.Enabled = lblOptimModeSwitcher.Enabled = null != _projInfo && nmStatusRunningState.NotRunning == isRunning && (isParamGUI || isOptimGUI);
   // A project with a non-null Password always disables the CPU settings button, overriding the
   // line above.
   if (null != _projInfo && null != _projInfo.Password)
    pbCPUSettings.Enabled = false;
  }

  private void lblOptimModeSwitcher_Click(object sender, EventArgs e)
  {
   // Only the Parametric UI type toggles the mode on click; every other UI type ignores the click.
   if (!isParamGUI)
    return;
   ProjectMode = nmProjectMode.nmPM_sequential == ProjectMode ? nmProjectMode.nmPM_parallel : nmProjectMode.nmPM_sequential;
  }

  private void nudProcessesMax_ValueChanged(object sender, EventArgs e)
  {
   if (_ignore_nudProcessesMax_ValueChanged)
    return;
   if (null == _projInfo)
    return;
   if (nmProjectMode.nmPM_sequential == ProjectMode)// актуально только для параллельного режима
    return;

   // обработка ручного указания ограничения
   nmProjInfoCls.ActiveProject.ModelsProcesses.MaxProcesses =
    _projInfo.ModelsProcesses.MaxProcesses = (int)nudProcessesMax.Value;
   // The new limit is written to both _projInfo and the active project before the processes are
   // rebuilt, and then the warning is re-evaluated because IsLimitedWarningPresent may have
   // changed.
   _projInfo.ReinitProcesses();
   RaiseProcessesMaxChanged();
   WarningRevisible();
  }

  private void pbCPUSettings_Click(object sender, EventArgs e)
  {
   RaiseOnShowCPUSettings();
  }

  private void pbOptimAlgSettings_Click(object sender, EventArgs e)
  {
   RaiseOnShowOptimAlgSettings();
  }
 }
}
