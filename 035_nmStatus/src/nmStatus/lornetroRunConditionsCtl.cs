/*
 * A user control that edits run conditions: a deferred start date and time, a CPU-load limit tied
 * to a connection chosen from a list, an And/Or link between the two, and an ignore-schedule flag.
 * Init fills the connection list, then loads a conditions object through the Conditions setter.
 * The getter reads the controls back into a new object. Check-box and list handlers update which
 * controls are enabled and end in ResetEnabled, which raises ReadyChanded so the host can tell
 * whether the input is complete.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using nmProjInfo;
using nmShared;
using nmSharedConst;

namespace nmStatus
{
    public partial class lornetroRunConditionsCtl : UserControl
    {
        public lornetroRunConditionsCtl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the object last passed to the setter or last built by the getter.
        /// </summary>
        private iosoRunConditions    _runConditions;
        private bool                 _freezeEvents;

        public void Init(iosoRunConditions runConditions, List<object> connections)
        {
            // Saves the flag and restores it in finally, so the nested setter, which does the
            // same, leaves it as it was on entry.
            bool freezeEvents = _freezeEvents;
            _freezeEvents = true;
            try
            {
                // Replaces the whole connection list before selecting, so the saved CpuIP can only
                // match one of the given connections.
                cmbIP.Items.Clear();
                cmbIP.Items.AddRange(connections.ToArray());

                Conditions = runConditions;
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("lornetroRunConditionsCtl.Init", ex, true);
            }
            finally
            {
                _freezeEvents = freezeEvents;
            }
        }

        public iosoRunConditions Conditions
        {
            get
            {
                // Builds a fresh object on each read. The date comes from dtpStartDate and the
                // time of day from dtpStartTime. For example, a date of 2026-12-05 and a time of
                // 14:30 give 2026-12-05 14:30.
                var runConditions = new iosoRunConditions();
                runConditions.DeferredTimeUsed     = cbxStartTime.Checked;
                runConditions.DeferredTime         = dtpStartDate.Value.Date + dtpStartTime.Value.TimeOfDay;

                runConditions.CpuLimit.Used           = cbxEverageCpuLoad.Checked;
                // The NumericUpDown decimals are cast to int. The seconds box is limited to 0–60
                // and the percent box to the default 0–100.
                runConditions.CpuLimit.Percent        = (int) nudEverageSecPercent.Value;
                runConditions.CpuLimit.Seconds        = (int) nudEverageSeconds.Value;

                runConditions.Logic                = rbAnd.Checked ? iosoRunConditions.RunLogic.And : iosoRunConditions.RunLogic.Or;
                runConditions.IgnoreSchedule       = cbxIgnoreSchedule.Checked;
                runConditions.CpuIP                = cmbIP.SelectedItem == null ? null : cmbIP.SelectedItem.ToString();

                return _runConditions = runConditions;
            }
            protected set
            {
                bool freezeEvents = _freezeEvents;
                _freezeEvents = true;
                try
                {
                    _runConditions = value;

                    cbxStartTime.Checked       = value.DeferredTimeUsed;

                    // When no deferred time is used, both pickers show the current moment from
                    // NowUTC().
                    DateTime dtNow             = default(DateTime).NowUTC();
                    dtpStartDate.Value         = value.DeferredTimeUsed ? _runConditions.DeferredTime : dtNow;
                    // dtpStartTime only accepts one day, from MinDate to MaxDate. Adding the time
                    // of day to MinDate keeps the value inside that range.
                    dtpStartTime.Value         = dtpStartTime.MinDate + (value.DeferredTimeUsed ? _runConditions.DeferredTime.TimeOfDay : dtNow.TimeOfDay);

                    cbxEverageCpuLoad.Checked     = value.CpuLimit.Used;
                    nudEverageSecPercent.Value    = value.CpuLimit.Percent;
                    nudEverageSeconds.Value       = value.CpuLimit.Seconds;

                    if (value.Logic == iosoRunConditions.RunLogic.And)
                    {
                        rbAnd.Checked              = true;
                    }
                    else
                    {
                        rbOr.Checked               = true;
                    }

                    cbxIgnoreSchedule.Checked  = value.IgnoreSchedule;
                    // The flag is loaded as given, but only an administrator can change it.
                    cbxIgnoreSchedule.Enabled  = lornetroWindows.IsCurrentUserAdmin();

                    cmbIP.SelectedItem             = value.CpuIP;
                    rbAnd.Checked              = value.Logic == iosoRunConditions.RunLogic.And;
                }
                catch (Exception ex)
                {
                    SharedLog.AddToLog("lornetroRunConditionsCtl.Conditions.set ", ex, true);
                }
                finally
                {
                    _freezeEvents = freezeEvents;
                }

                // This runs outside the try, so ReadyChanded is raised even when loading failed.
                ResetEnabled();
            }
        }

        private void ResetCpuPercentageEnabled()
        {
            bool cpuUsed                       = cbxEverageCpuLoad.Checked;
            nudEverageSeconds.Enabled          = cpuUsed;
            lblEverageSecMin.Enabled           = cpuUsed;
            nudEverageSecPercent.Enabled       = cpuUsed;
            lblEverageSecPercent.Enabled       = cpuUsed;
        }

        private void ResetEnabled()
        {
            ResetCpuPercentageEnabled();

            // The And/Or choice is only enabled when both the time condition and the CPU condition
            // are checked.
            rbAnd.Enabled                      = rbOr.Enabled = cbxStartTime.Checked && cbxEverageCpuLoad.Checked;

            RaiseReadyChanded();
        }

        private void cbxStartTime_CheckedChanged(object sender, EventArgs e)
        {
            dtpStartTime.Enabled               = dtpStartDate.Enabled = cbxStartTime.Checked;

            ResetEnabled();
        }

        private void cbxEverageCpuLoad_CheckedChanged(object sender, EventArgs e)
        {
            bool cpuUsed                       = cbxEverageCpuLoad.Checked;

            cmbIP.Enabled                      = cpuUsed;
            lblEverageSeconds.Enabled          = cpuUsed;

            ResetEnabled();
        }

        private void cbxIgnoreSchedule_CheckedChanged(object sender, EventArgs e)
        {
            ResetEnabled();
        }

        private void cmbIP_SelectedIndexChanged(object sender, EventArgs e)
        {
            ResetEnabled();
        }

        public bool Ready
        {
            get
            {
                // Input is complete when the CPU condition is off, or when a connection is
                // selected for it.
                return cmbIP.SelectedIndex >= 0 || !cbxEverageCpuLoad.Checked;
            }
        }

        public delegate void ReadyChandedEventHandler(object sender, bool ready);
        public event ReadyChandedEventHandler ReadyChanded;
        private void RaiseReadyChanded()
        {
            // With no subscribers this does nothing; otherwise subscribers receive this control
            // and the current Ready value.
            if(ReadyChanded != null)
            {
                ReadyChanded(this, Ready);
            }
        }
    }
}
