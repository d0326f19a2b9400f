/*
 * Shows a modal progress dialog while the calculation core runs, listing each model with its
 * status and elapsed time. RunCore takes a project read lock, fills the static per-model state
 * table, hooks the core's start, model-done and finished events to stamp times, starts the run,
 * and then shows the dialog. The dialog's constructor builds its list from that same table. A
 * one-second timer marshals UpdateTime onto the dialog thread. When the core finishes, its handler
 * closes the dialog and unhooks all three handlers, and the dialog result decides the return
 * value.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

using nmProjInfo;
using nmWinControls;
using nmProjSettings;
using nmTaskSetting;
using nmCore;
using nmThreadCore;
using nmSharedConst;
using nmShared;
using System.Timers;

namespace nmMain
{
    using Timer = System.Timers.Timer;
    
    public class dlgCoreWating : nmForm
    {
        /// <summary>
        /// _modelCalcStates must already be filled before construction, because InitModelListView
        /// reads it. RunCore does this before creating the dialog. lblTime starts at "00:00:00"
        /// from the zero _time.
        /// </summary>
        public dlgCoreWating()
        {
            InitializeComponent();
            InitTextValues();
            lblTime.Text = _time.ToString();
            InitModelListView();
        }

        /// <summary>
        /// Only the cancel button and the three column headers are localized here; the title and
        /// the message are set by RunCore.
        /// </summary>
        private void InitTextValues()
        {
            pbCancel.Text = nmMUI.nmMUISupportForm.nmMain_dlgCoreWating_pbCancel;
            clmModuleName.Text = nmMUI.nmMUISupportForm.SolvaTra_SolvaTra_ColumnHeader_clmModuleName_Text;
            clmStatus.Text = nmMUI.nmMUISupportForm.SolvaTra_SolvaTra_ColumnHeader_clmStatus_Text;
            clmCurTime.Text = nmMUI.nmMUISupportForm.SolvaTra_SolvaTra_ColumnHeader_clmCurTime_Text;
        }

        // установить и получить сообщение о выполняемом процессе
        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        /// <summary>
        /// Start and finish stamps of one model. DateTime(0) is the sentinel for "not stamped yet".
        /// </summary>
        class ModelCalcState
        {
            private static DateTime dtZero = new DateTime(0); // 01.01.0001 - не засечена

            public nmModelInfo Model;
            public DateTime Started = new DateTime(0);
            public DateTime Finished = new DateTime(0); // ok | err | interrupted...

            /// <summary>
            /// Status comes only from which stamps are set, and the finish stamp is checked first.
            /// Example: Started=10:00 and Finished=0 gives calculating; once Finished is set it
            /// gives ok.
            /// </summary>
            public nmModelModeStatus CalcMode
            {
                get
                {
                    if (Finished != dtZero)
                    {
                        return nmModelModeStatus.mstate_ok;
                    }
                    if (Started != dtZero)
                    {
                        return nmModelModeStatus.mstate_calculating;
                    }
                    return nmModelModeStatus.mstate_not_calculated;
                }
            }

            /// <summary>
            /// Example: started 10:00:00 and finished 10:02:30 gives 00:02:30. While running it is
            /// measured against the current time, and it is zero before the start.
            /// </summary>
            public TimeSpan CalcTime
            {
                get
                {
                    switch (CalcMode)
                    {
                        case nmModelModeStatus.mstate_calculating:
                            return DateTime.Now - Started;
                        case nmModelModeStatus.mstate_ok:
                            return Finished - Started;
                        default:
                            return new TimeSpan(0);
                    }
                }
            }
        }

        /// <summary>
        /// Keyed by model ID, the same value the core's events pass as iModelID cast to uint. Add
        /// throws on a duplicate ID.
        /// </summary>
        private class ModelCalcStates : Dictionary<uint, dlgCoreWating.ModelCalcState>
        {
            public ModelCalcStates(nmModelInfo[] models)
            {
                foreach (var m in models)
                {
                    var ms = new ModelCalcState { Model = m };
                    this.Add(m.ID, ms);
                }
            }

            /// <summary>
            /// Gives one line per model: the name, then "(total)" for a finished model, the running
            /// time for a calculating one, or the status text otherwise.
            /// </summary>
            public override string ToString()
            {
                var sb = new StringBuilder();
                foreach (var kp in this)
                {
                    ModelCalcState m = kp.Value;
                    // The hh format shows only the hours-within-a-day part, so the days of a run
                    // longer than 24 hours are not shown.
                    string s_total = (m.Finished - m.Started).ToString(@"hh\:mm\:ss");
                    string s_current = (DateTime.Now - m.Started).ToString(@"hh\:mm\:ss");
                    string s_status = CalcStatusHelper.GetStrStatus(m.CalcMode);
                    sb.AppendLine(String.Format("{0}   {1}", m.Model.Name, m.CalcMode == nmModelModeStatus.mstate_ok ? "state (" + s_total + ")" :
                                                                            m.CalcMode == nmModelModeStatus.mstate_calculating ? s_current : s_status));
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Static so the dialog created inside RunCore can read the table RunCore built. Each
        /// RunCore call replaces it.
        /// </summary>
        static ModelCalcStates _modelCalcStates;
        public static bool TimeoutTerminated = false;

        // статический метод отображения RunProcess диалога
        // ВНИМАНИЕ! Замечено, что при интенсивных расчетах Minimize/Maximize главной формы
        // после выхода из dlgCoreWating приводит к генерации исключений и вылетам
        public static nmProjSettings.RunCoreResults RunCore(Control parent, String caption, String message,
                                                            nmCore.nmCoreCls calc_core, SimpleCallBack callback = null)
        {
            TimeoutTerminated = false;

            // The read lock covers sorting the models and starting the run. It is released at the
            // catch below on failure, or after the timer starts on success.
            calc_core.ProjInfo.LockObject.Lock(nmProjInfoLockType.nm_LockRead);

            _modelCalcStates = new ModelCalcStates(calc_core.ProjInfo.SortModels().Values.ToArray());

            DialogResult dr = DialogResult.None;
            dlgCoreWating dlg = null;
            // Both handlers index by model ID, so an ID missing from the table throws
            // KeyNotFoundException inside the core's event.
            nmCoreEventHandler_OnRunModel calc_core_OnRunModel = (sender, iModelID, additionalInfo) =>
            {
                _modelCalcStates[(uint)iModelID].Started = DateTime.Now;
            };

            calc_core.OnRunModel += calc_core_OnRunModel;

            nmCoreEventHandler_OnCalcModel calc_core_OnCalcModel = (sender, iModelID) =>
            {
                _modelCalcStates[(uint)iModelID].Finished = DateTime.Now;
            };

            calc_core.OnCalcModel += calc_core_OnCalcModel;

            // Для закрытия окна после завершения вычислений
            bool completed = false;

            // Declared as null first so the lambda can refer to itself and unsubscribe in its
            // finally.
            nmCoreEventHandler_Finished calc_core_Finished = null;
            calc_core_Finished = (sender) =>
            {
            	try
				{
                    // NOTE: Это нужно для того чтобы окно короткого расчёта не перекрывалось главным окном
		            while ((dlg == null || !dlg.Visible) && dr == DialogResult.None)
		            {
		            	// Polls every 500 ms and pumps messages. The loop stops once the dialog is
		            	// visible, ShowDialog has returned (dr is no longer None), or the dialog
		            	// is being disposed.
		            	System.Threading.Thread.Sleep(500);
		            	Application.DoEvents();
		            	if (dlg != null && (dlg.Disposing || dlg.IsDisposed))
		            		break;
		            }

		            // This branch runs only while ShowDialog has not yet returned, that is, when
		            // the user has not cancelled first.
		            if (dr == DialogResult.None)
		            {
	                    completed = !calc_core.IsError;

	                    if (callback != null)
                            callback(calc_core);

	                    try
	                    {
                            if (dlg.Disposing || dlg.IsDisposed)
                                return;

                            try
                            {
                                // Close goes through Invoke so it runs on the dialog's thread,
                                // whichever thread raised Finished.
                                dlg.Invoke(new MethodInvoker(dlg.Close));
                            }
                            catch (Exception e)
                            {
                                nmProjInfoCls.AddToLog("dlgWating.RunProcess, dlg.Close", e, true); // Под особым вопросом
                            }

                            // Waits until ShowDialog returns in RunCore and assigns dr, so the
                            // handlers below are removed only after the dialog has ended.
                            while (dr == DialogResult.None)
                            {
                                System.Threading.Thread.Sleep(500);
                                Application.DoEvents();
                            }
	                    }
	                    catch (Exception ex)
	                    {
	                    	nmProjInfoCls.AddToLog("WARNING! dlgWating.RunProcess", ex, false);
	                    }
		            }
            	}
            	catch (Exception ex) { return; }
            	finally
            	{
                    // Runs on every exit path, so later runs on the same core do not stack extra
                    // handlers.
                    calc_core.Finished -= calc_core_Finished;
                    calc_core.OnCalcModel -= calc_core_OnCalcModel;
                    calc_core.OnRunModel -= calc_core_OnRunModel;
				}
            }; // calc_core_Finished

            calc_core.Finished += calc_core_Finished;

            int delay_sec = 0;
            try
            {
                // If starting the run throws, RunCore releases the read lock and the handlers
                // and returns before the timer or the dialog exist.
                calc_core.DoVerbParametricStudioRun(parent, false, /*call_from_core*/true);
            }
            catch (Exception)
            {
                calc_core.ProjInfo.LockObject.Unlock(nmProjInfoLockType.nm_LockRead);
                calc_core.Finished -= calc_core_Finished;
                calc_core.OnCalcModel -= calc_core_OnCalcModel;
                calc_core.OnRunModel -= calc_core_OnRunModel;
                return nmProjSettings.RunCoreResults.rcrError;
            }
			
			// Это сервисная фича обходящая дефект mc tracker#32411
			delay_sec = 1;
            // One-second interval. _time adds exactly one second per tick.
            Timer timer = new Timer(delay_sec * 1000);
            timer.Elapsed += (sender, e) =>
            {
                // The timer stops itself during each tick so ticks cannot overlap. It restarts
                // only while the core is still running, and if a tick throws, Start is skipped and
                // ticking ends.
                try
                {
                    timer.Stop();

                    dlg.Invoke(new MethodInvoker(dlg.UpdateTime));

                    if (calc_core.CalcIsRunning) 
                        timer.Start();
                }
                catch {}
            };
            timer.Start();

            // Released before the modal dialog opens, so the lock is not held for the whole wait.
            calc_core.ProjInfo.LockObject.Unlock(nmProjInfoLockType.nm_LockRead);

            dlg = new dlgCoreWating();
            try
            {
                dlg.Text = caption;
                dlg.Message = message;

                // If the core is not running at this point, no dialog is shown and dr stays None,
                // so RunCore returns rcrCancel.
                if (calc_core.CalcIsRunning) // Мы уже попросили доку запуститься или стать в очередь ...
                {
                    bool _old = nmCoreCls.SuppressMsg_nmMainCtlParamCalcComplete;
                    // The previous value is saved and restored in the finally, so an outer setting
                    // survives this call.
                    nmCoreCls.SuppressMsg_nmMainCtlParamCalcComplete = true;
                    try
                    {
                        try
                        {
                            dr = dlg.ShowDialog(parent);
                        }
                        catch (Exception ex)
                        {
                            nmMessageBox.ShowError(ex.Message); // Для отладки
                        }

                        // Close on a modal form yields Cancel. completed, set by the Finished
                        // handler when the core ended without error, turns that into OK.
                        if (completed)
                        {
                            dr = DialogResult.OK;
                        }

						// Still running after the dialog closed means the user pressed Cancel
						// (pbCancel carries DialogResult.Cancel), so a user break is requested and
						// dr stays Cancel.
						if (calc_core.CalcIsRunning)
                        {
                            calc_core.DoVerbUserBreak();
                        }
						else if (dr == DialogResult.None)
                        {
                            dr = DialogResult.OK;
                        }
                    }
                    finally
                    {
                        nmCoreCls.SuppressMsg_nmMainCtlParamCalcComplete = _old;
                    }
                }
            }
            finally
            {
                dlg?.Dispose();
            }

            Form p = (Form)parent.TopLevelControl; // Это наша самая главная форма!
            // Toggling TopMost brings the main form to the front, and clearing it again restores
            // normal z-order.
            p.TopMost = true; // Затолкать wnd первым номером
            p.Refresh();      // Обновить содержимое окна
            p.TopMost = false; // Вернуть последнюю форму обратно

            // Only OK maps to rcrOk. Cancel and None both give rcrCancel.
            return dr == DialogResult.OK
                       ? nmProjSettings.RunCoreResults.rcrOk
                       : nmProjSettings.RunCoreResults.rcrCancel;
        }

        // освободить занятые ресурсы
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // внешний вид формы (разметка)
        private void InitializeComponent()
        {
            this.pbCancel = new System.Windows.Forms.Button();
            this.lblMessage = new System.Windows.Forms.Label();
            this.lblTime = new System.Windows.Forms.Label();
            this.lvModelList = new nmWinControls.nmListView();
            this.clmModuleName = new System.Windows.Forms.ColumnHeader();
            this.clmStatus = new System.Windows.Forms.ColumnHeader();
            this.clmCurTime = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(174, 263);
            this.pbCancel.Margin = new System.Windows.Forms.Padding(4);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(100, 28);
            this.pbCancel.TabIndex = 5;
            this.pbCancel.Text = "Отмена";
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMessage.Location = new System.Drawing.Point(16, 22);
            this.lblMessage.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(420, 37);
            this.lblMessage.TabIndex = 6;
            this.lblMessage.Text = "Сообщение о том, что тут за ожидание.";
            // 
            // lblTime
            // 
            this.lblTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTime.Location = new System.Drawing.Point(127, 224);
            this.lblTime.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(197, 26);
            this.lblTime.TabIndex = 7;
            this.lblTime.Text = " Общее время расчета";
            this.lblTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lvModelList
            // 
            this.lvModelList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvModelList.BackColor = System.Drawing.SystemColors.Window;
            this.lvModelList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmModuleName,
            this.clmStatus,
            this.clmCurTime});
            this.lvModelList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,  ((byte)(204)));
            this.lvModelList.FullRowSelect = true;
            this.lvModelList.GridLines = true;
            this.lvModelList.HideSelection = false;
            this.lvModelList.Location = new System.Drawing.Point(8, 62);
            this.lvModelList.Name = "lvModelList";
            this.lvModelList.Size = new System.Drawing.Size(428, 159);
            this.lvModelList.TabIndex = 8;
            this.lvModelList.UseCompatibleStateImageBehavior = false;
            this.lvModelList.View = System.Windows.Forms.View.Details;
            // 
            // clmModuleName
            // 
            this.clmModuleName.Text = "Модель";
            this.clmModuleName.Width = 170;
            // 
            // clmStatus
            // 
            this.clmStatus.Text = "Расчет";
            this.clmStatus.Width = 101;
            // 
            // clmCurTime
            // 
            this.clmCurTime.Text = "Время";
            this.clmCurTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.clmCurTime.Width = 133;
            // 
            // dlgCoreWating
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(445, 304);
            this.ControlBox = false;
            this.Controls.Add(this.lvModelList);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.lblTime);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "dlgCoreWating";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Ожидание...";
            this.ResumeLayout(false);

        }

        // элементы, контролы и прочие прибабахи на форме
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Label lblTime;
        private System.ComponentModel.IContainer components = null;

        public nmListView lvModelList;
        private System.Windows.Forms.ColumnHeader clmModuleName;
        private System.Windows.Forms.ColumnHeader clmStatus;
        private System.Windows.Forms.ColumnHeader clmCurTime;

        #region ... lvModelList ...

        /// <summary>
        /// Counts timer ticks rather than reading the clock: each UpdateTime adds one second.
        /// </summary>
        TimeSpan _time = TimeSpan.FromSeconds(0);

        /// <summary>
        /// Adds one row per table entry in dictionary enumeration order. Tag keeps the state object
        /// that FillItem reads.
        /// </summary>
        void InitModelListView()
        {
            lvModelList.Items.Clear();

            foreach (var kp in _modelCalcStates)
            {
                var m = kp.Value;

                var lvi = new ListViewItem();
                lvi.Tag = m;
                FillItem(lvModelList.Items.Add(lvi).Index);
            }
        }

        /// <summary>
        /// Rebuilds one row from its state. Example: a model started 90 s ago shows "00:01:30"; one
        /// finished in 150 s shows "(00:02:30)"; a model not yet started shows an empty time.
        /// </summary>
        private void FillItem(long iIndex)
        {
            var lvi = lvModelList.Items[(int)iIndex];
            var m = (ModelCalcState)lvi.Tag;
            // The item Text is subitem 0. Setting it after Clear recreates that subitem, so the
            // two Adds become the status and time columns.
            lvi.SubItems.Clear();
            lvi.Text = m.Model.Name;

            lvi.SubItems.Add(CalcStatusHelper.GetStrStatus(m.CalcMode));

            if (m.CalcMode == nmModelModeStatus.mstate_calculating)
                lvi.SubItems.Add(m.CalcTime.ToString(@"hh\:mm\:ss"));
            else if (m.CalcMode == nmModelModeStatus.mstate_ok)
                lvi.SubItems.Add("(" + m.CalcTime.ToString(@"hh\:mm\:ss") + ")");
            else
                lvi.SubItems.Add("");

            // The status colour is applied to the item and to every subitem so the whole row
            // matches.
            Color clr = CalcStatusHelper.DetectColor(m.CalcMode);
            lvi.ForeColor = clr;
            foreach (ListViewItem.ListViewSubItem si in lvi.SubItems)
            {
                si.ForeColor = clr;
            }
        }

        /// <summary>
        /// Runs on the dialog thread through the timer's Invoke. Every row is refilled each second
        /// because running times change even when the status does not.
        /// </summary>
        private void UpdateTime()
        {
            _time += TimeSpan.FromSeconds(1);
            long iCount = lvModelList.Items.Count;

            for (long i = 0; i < iCount; ++i)
                FillItem(i);
            
            lblTime.Text = _time.ToString(@"hh\:mm\:ss");
            // Refresh paints the label at once instead of waiting for the next paint message.
            lblTime.Refresh();
        }

        #endregion
    }
}
