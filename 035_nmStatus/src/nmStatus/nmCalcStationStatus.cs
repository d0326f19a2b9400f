/*
 * A WinForms user control that lists calculation processes, one row per nmCPUDef, with its status,
 * call count, and current, previous and total calculation time. Public methods and properties
 * marshal onto the UI thread with Invoke and run private "Safe" counterparts that edit the list
 * rows. Each row's Tag holds an nmCpuStatus that carries its timing state. A one-second timer
 * drives a private clock, _calcTime, which advances only while the timer runs. SetItemStatus
 * starts the timer when a row enters Running, and stops it once no row is Running or Waiting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Linq;
using nmProjInfo;
using nmShared;

namespace nmStatus
{
    public class nmCalcStationStatus : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Row columns by SubItems index: 0 name, 1 status, 2 call count, 3 current iteration time,
        /// 4 previous iteration time, 5 total time.
        /// </summary>
        private System.Windows.Forms.ColumnHeader clmStatus;
        public nmWinControls.nmListView lvCalcStationList;
        private System.Windows.Forms.ColumnHeader clmCalcStationName;
        private System.Windows.Forms.ColumnHeader clmCalcPointNumber;
        /// <summary>
        /// Ticks every 1000 ms. Each tick adds its Interval to _calcTime and refreshes the timing
        /// columns of Running rows.
        /// </summary>
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.ColumnHeader clmCalcPointCurIterDuration;
        private System.Windows.Forms.ColumnHeader clmCalcPointOldIterDuration;
        private System.Windows.Forms.ColumnHeader clmCalcPointSumIterDuration;

        /// <summary>
        /// Delegate signatures that let the public wrappers pass the private Safe methods to
        /// Control.Invoke.
        /// </summary>
        private delegate void AddCoreDelegate(string sCoreDisplayName, nmCPUDef cpuDef);

        private delegate nmCPUDef GetCoreDelegate();

        private delegate string GetStringDelegate();

        private delegate void IncCoreCalcNumDelegate(nmCPUDef cpuDef);

        private delegate void SetStatusDelegate(nmCPUDef cpuDef, string sCoreStatus);

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Время расчета
        /// </summary>
        private TimeSpan _calcTime = new TimeSpan(0);

        public nmCalcStationStatus()
        {
            InitializeComponent();

            // Runs after InitializeComponent so the localized header captions replace the
            // designer's default captions.
            InitTextValuesnmStatusnmCalcStationStatus();
        }

        private void InitTextValuesnmStatusnmCalcStationStatus()
        {
            clmStatus.Text = nmMUI.nmMUISupportForm.nmStatus_nmCalcStationStatus_ColumnHeader_clmStatus_Text;
            clmCalcStationName.Text = nmMUI.nmMUISupportForm.nmStatus_nmCalcStationStatus_ColumnHeader_clmCalcStationName_Text;
            clmCalcPointNumber.Text = nmMUI.nmMUISupportForm.nmStatus_nmCalcStationStatus_ColumnHeader_clmCalcPointNumber_Text;
            clmCalcPointCurIterDuration.Text = nmMUI.nmMUISupportForm.nmStatus_nmCalcStationStatus_ColumnHeader_clmCalcPointCurIterDuration_Text;
            clmCalcPointOldIterDuration.Text = nmMUI.nmMUISupportForm.nmStatus_nmCalcStationStatus_ColumnHeader_clmCalcPointOldIterDuration_Text;
            clmCalcPointSumIterDuration.Text = nmMUI.nmMUISupportForm.nmStatus_nmCalcStationStatus_ColumnHeader_clmCalcPointSumIterDuration_Text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            lvCalcStationList = new nmWinControls.nmListView();
            clmCalcStationName = new System.Windows.Forms.ColumnHeader();
            clmStatus = new System.Windows.Forms.ColumnHeader();
            clmCalcPointNumber = new System.Windows.Forms.ColumnHeader();
            clmCalcPointCurIterDuration = new System.Windows.Forms.ColumnHeader();
            clmCalcPointOldIterDuration = new System.Windows.Forms.ColumnHeader();
            clmCalcPointSumIterDuration = new System.Windows.Forms.ColumnHeader();
            timer = new System.Windows.Forms.Timer(components);
            SuspendLayout();
            // 
            // lvCalcStationList
            // 
            lvCalcStationList.BackColor = System.Drawing.SystemColors.Window;
            lvCalcStationList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { clmCalcStationName, clmStatus, clmCalcPointNumber, clmCalcPointCurIterDuration, clmCalcPointOldIterDuration, clmCalcPointSumIterDuration });
            lvCalcStationList.Dock = System.Windows.Forms.DockStyle.Fill;
            lvCalcStationList.FullRowSelect = true;
            lvCalcStationList.GridLines = true;
            lvCalcStationList.HideSelection = false;
            lvCalcStationList.Location = new System.Drawing.Point(0, 0);
            lvCalcStationList.MultiSelect = false;
            lvCalcStationList.Name = "lvCalcStationList";
            lvCalcStationList.Size = new System.Drawing.Size(798, 86);
            lvCalcStationList.TabIndex = 1;
            lvCalcStationList.UseCompatibleStateImageBehavior = false;
            lvCalcStationList.View = System.Windows.Forms.View.Details;
            lvCalcStationList.SelectedIndexChanged += lvCalcStationList_SelectedIndexChanged;
            // 
            // clmCalcStationName
            // 
            clmCalcStationName.Text = "Расчетная станция";
            clmCalcStationName.Width = 174;
            // 
            // clmStatus
            // 
            clmStatus.Text = "Статус";
            clmStatus.Width = 91;
            // 
            // clmCalcPointNumber
            // 
            clmCalcPointNumber.Text = "Кол-во обращений";
            clmCalcPointNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            clmCalcPointNumber.Width = 140;
            // 
            // clmCalcPointCurIterDuration
            // 
            clmCalcPointCurIterDuration.Text = "Текущее время счета";
            clmCalcPointCurIterDuration.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            clmCalcPointCurIterDuration.Width = 160;
            // 
            // clmCalcPointOldIterDuration
            // 
            clmCalcPointOldIterDuration.Text = "Предыдущее время счета";
            clmCalcPointOldIterDuration.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            clmCalcPointOldIterDuration.Width = 160;
            // 
            // clmCalcPointSumIterDuration
            // 
            clmCalcPointSumIterDuration.Text = "Суммарное время счета";
            clmCalcPointSumIterDuration.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            clmCalcPointSumIterDuration.Width = 160;
            // 
            // timer
            // 
            timer.Interval = 1000;
            timer.Tick += timer_Tick;
            // 
            // nmCalcStationStatus
            // 
            Controls.Add(lvCalcStationList);
            Name = "nmCalcStationStatus";
            Size = new System.Drawing.Size(798, 86);
            ResumeLayout(false);
        }

        private void AddCoreSafe(string sCoreDisplayName, nmCPUDef cpuDef)
        {
            // A null display name is ignored, so no row is created.
            if (sCoreDisplayName == null)
            {
                //Лишний вызов при отсутствии запущенной памяти
                return;
            }

            System.Windows.Forms.ListViewItem lvi = null;
            // Rows are deduplicated by display text; a second add with the same name, even with a
            // different cpuDef, does nothing.
            for (int i = 0; i < lvCalcStationList.Items.Count; i++)
            {
                lvi = lvCalcStationList.Items[i];
                if (lvi.Text == sCoreDisplayName)
                {
                    return;
                }
            }

            // A new row starts as Waiting, with a count of "0" and all three time columns showing
            // 00:00:00.
            lvi = new System.Windows.Forms.ListViewItem(sCoreDisplayName);

            lvi.ForeColor = nmSharedConst.lornetroColor.clrStatusListViewColorWaitingForModel;

            lvi.SubItems.Add(nmMUI.nmMUISupport.LORNETRO_CalcStationStatus_Waiting);
            lvi.SubItems.Add("0"); //Number of transactions
            lvi.SubItems.Add(Format(new TimeSpan(0))); //Time in user code
            lvi.SubItems.Add(Format(new TimeSpan(0)));
            lvi.SubItems.Add(Format(new TimeSpan(0)));

            // Every row gets an nmCpuStatus Tag, and the rest of the class casts Tag to
            // nmCpuStatus without checking.
            lvi.Tag = new nmCpuStatus(cpuDef, sCoreDisplayName);

            lvCalcStationList.Items.Add(lvi);
        }

        private bool CalculationIsStopped()
        {
            // Reports stopped only when no row is Running or Waiting. An empty list counts as
            // stopped.
            foreach (System.Windows.Forms.ListViewItem lvi in lvCalcStationList.Items)
            {
                string status = lvi.SubItems[1].Text;
                if (nmMUI.nmMUISupport.LORNETRO_CalcStationStatus_Running == status
                    || nmMUI.nmMUISupport.LORNETRO_CalcStationStatus_Waiting == status)
                {
                    return false;
                }
            }

            return true;
        }

        private string Format(TimeSpan ts)
        {
            // Rounds to whole seconds. For example, 2500 ms gives Math.Round(2.5), which is 2
            // under the default to-even rounding, so the text is "00:00:02". The result is the
            // TimeSpan text that the code later reads back with TimeSpan.Parse.
            return (new TimeSpan(0, 0, 0, (int)Math.Round(ts.TotalMilliseconds / 1000))).ToString();
        }

        private void SetItemStatus(System.Windows.Forms.ListViewItem lvi, string sCoreStatus)
        {
            // The previous status is captured before the update so the code can tell later whether
            // the row is leaving Running.
            string oldStatus = lvi.SubItems[1].Text;

            //Если это не перерасчет, то устанавливаем новое значение
            if (nmMUI.nmMUISupport.LORNETRO_CalcStationStatus_Error != lvi.SubItems[1].Text)
            {
                lvi.SubItems[1].Text = sCoreStatus;
            }

            if (nmMUI.nmMUISupport.LORNETRO_CalcStationStatus_Running == sCoreStatus)
            {
                lvi.ForeColor = nmSharedConst.lornetroColor.clrStatusListViewColorRunningForModel;
            }
            else if (nmMUI.nmMUISupport.LORNETRO_CalcStationStatus_Completed == sCoreStatus)
            {
                lvi.ForeColor = nmSharedConst.lornetroColor.clrStatusListViewColorFinishedForModel;
            }
            else if (nmMUI.nmMUISupport.LORNETRO_CalcStationStatus_Waiting == sCoreStatus)
            {
                lvi.ForeColor = nmSharedConst.lornetroColor.clrStatusListViewColorWaitingForModel;
            }
            else if (nmMUI.nmMUISupport.LORNETRO_CalcStationStatus_Terminated == sCoreStatus)
            {
                lvi.ForeColor = System.Drawing.Color.DarkOrange;
            }
            else if (nmMUI.nmMUISupport.LORNETRO_CalcStationStatus_Timeout == sCoreStatus)
            {
                lvi.ForeColor = System.Drawing.Color.Violet;
            }
            else if (nmMUI.nmMUISupport.LORNETRO_CalcStationStatus_Error == sCoreStatus)
            {
                lvi.ForeColor = System.Drawing.Color.DarkRed;
            }
            else
            {
                lvi.ForeColor = System.Drawing.Color.Black;
            }

            // Запуск таймера, если это старт расчета
            nmCpuStatus cpu = (nmCpuStatus)lvi.Tag;
            // Entering Running marks the iteration start on the shared clock, so the current-time
            // column resets to 00:00:00. This branch returns early and skips the stop check below.
            if (nmMUI.nmMUISupport.LORNETRO_CalcStationStatus_Running == sCoreStatus)
            {
                if (!timer.Enabled)
                {
                    timer.Start();
                }

                cpu.Started = _calcTime;

                lvi.SubItems[3].Text = Format(_calcTime.Subtract(cpu.Started));
                return;
            }

            // Остановка таймера, если это завершение расчета и уже все закончено
            else if (nmMUI.nmMUISupport.LORNETRO_CalcStationStatus_Running == oldStatus)
            {
                TimeSpan timeMeasurement = _calcTime.Subtract(cpu.Started);

                // On the first iteration, the total and previous times both equal the measured
                // length. On later iterations they are read back from the displayed text of
                // columns 5 and 3. At this point column 3 still holds the timer's last value for
                // the iteration that just ended.
                if (1 == cpu.IterationNumber)
                {
                    cpu.FullCalcDuration = timeMeasurement;
                    cpu.PreviousCalcDuration = timeMeasurement;
                }
                else
                {
                    cpu.FullCalcDuration = System.TimeSpan.Parse(lvi.SubItems[5].Text);
                    cpu.PreviousCalcDuration = System.TimeSpan.Parse(lvi.SubItems[3].Text);
                }

                lvi.SubItems[3].Text = Format(timeMeasurement);
                lvi.SubItems[4].Text = Format(cpu.PreviousCalcDuration);
                lvi.SubItems[5].Text = Format(cpu.FullCalcDuration);
            }

            // Reached when the new status is not Running, whether or not the row was Running
            // before.
            if (CalculationIsStopped())
            {
                timer.Stop();
            }
        }

        private void SetCoreStatusSafe(nmCPUDef cpuDef, string sCoreStatus)
        {
            // A null cpuDef applies the status to every row. Rows that already show the same
            // status are still passed through SetItemStatus.
            if (null == cpuDef)
            {
                foreach (System.Windows.Forms.ListViewItem lvi in lvCalcStationList.Items)
                {
                    SetItemStatus(lvi, sCoreStatus);
                }
            }
            else
            {
                foreach (System.Windows.Forms.ListViewItem item in lvCalcStationList.Items)
                {
                    nmCpuStatus cpu = (nmCpuStatus)item.Tag;
                    if (cpu.CpuDef.IsEqualCPU(cpuDef))
                    {
                        // For one process, an unchanged status is skipped, so repeated Running
                        // calls do not reset Started. Only the first row that matches through
                        // IsEqualCPU is updated.
                        if (sCoreStatus == item.SubItems[1].Text)
                        {
                            return;
                        }

                        SetItemStatus(item, sCoreStatus);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Increments the matching row's counter and shows it in column 2. A null cpuDef or no
        /// matching row leaves the list unchanged.
        /// </summary>
        private void IncCoreCalcNumSafe(nmCPUDef cpuDef)
        {
            if (null == cpuDef)
            {
                return;
            }

            for (int i = 0; i < lvCalcStationList.Items.Count; i++)
            {
                System.Windows.Forms.ListViewItem item = lvCalcStationList.Items[i];
                nmCpuStatus cpu = (nmCpuStatus)item.Tag;
                if (cpu.CpuDef.IsEqualCPU(cpuDef))
                {
                    ++cpu.IterationNumber;
                    item.SubItems[2].Text = cpu.IterationNumber.ToString();
                    return;
                }
            }
        }

        private void ClearSafe()
        {
            lvCalcStationList.Items.Clear();
        }

        private string GetSelectedCoreNameSafe()
        {
            // With no selection, an empty string is returned instead of null.
            if (SelectedItems.Count < 1)
            {
                return "";
            }

            return SelectedItems[0].Text;
        }

        private string GetSelectedCoreStatusSafe()
        {
            if (SelectedItems.Count < 1)
            {
                return "";
            }

            return SelectedItems[0].SubItems[1].Text;
        }

        /// <summary>
        /// Builds a new list on each access by scanning every row. MultiSelect is false, so it
        /// normally holds zero or one item.
        /// </summary>
        private List<System.Windows.Forms.ListViewItem> SelectedItems
        {
            get
            {
                List<System.Windows.Forms.ListViewItem> itemList = new List<System.Windows.Forms.ListViewItem>();
                for (int i = 0; i < lvCalcStationList.Items.Count; i++)
                {
                    if (lvCalcStationList.Items[i].Selected)
                    {
                        itemList.Add(lvCalcStationList.Items[i]);
                    }
                }
                return itemList;
            }
        }

        /// <summary>
        /// Returns null when nothing is selected, otherwise the nmCPUDef stored in the selected
        /// row's Tag.
        /// </summary>
        private nmCPUDef GetSelectedCpuDefSafe()
        {
            if (SelectedItems.Count < 1)
            {
                return null;
            }
            else
            {
                return ((nmCpuStatus)SelectedItems[0].Tag).CpuDef;
            }
        }

        private void SetSelectedCpuDefSafe(nmCPUDef cpuDef)
        {
            // Selects and scrolls to each row that matches cpuDef and focuses the list. Every
            // other selected row is deselected, so a null or unknown cpuDef ends with nothing
            // selected.
            bool coreIsFind = false;
            for (int i = 0; i < lvCalcStationList.Items.Count; i++)
            {
                if (((nmCpuStatus)lvCalcStationList.Items[i].Tag).CpuDef.IsEqualCPU(cpuDef))
                {
                    coreIsFind = true;
                    lvCalcStationList.Items[i].Selected = true;
                    lvCalcStationList.Items[i].EnsureVisible();

                    lvCalcStationList.Select();
                }
                else //Снимаем выделение с остальных станций
                {
                    if (lvCalcStationList.Items[i].Selected)
                    {
                        lvCalcStationList.Items[i].Selected = false;
                    }
                }
            }

            // The assert message is logged only when a non-null cpuDef matched no row.
            SharedLog.AddToLogAssertIf(string.Format("nmCaclStationStatus.SetSelectedCpuDefSafe - не найден расчетный процесс для cpuDef, ID = '{0}'", (null == cpuDef ? null : (object)cpuDef.ID)), !coreIsFind && null != cpuDef);
        }

        public void Clear()
        {
            // Invoke runs ClearSafe on the thread that owns the control's handle and blocks until
            // it finishes.
            Invoke(new System.Windows.Forms.MethodInvoker(ClearSafe));
        }

        public void AddCore(string coreDisplayName, nmCPUDef cpuDef)
        {
            object[] param_list = new object[2] { coreDisplayName, cpuDef };
            // The arguments are packed in the delegate's parameter order: display name first, then
            // cpuDef.
            Invoke(new AddCoreDelegate(AddCoreSafe), param_list);
        }

        public void SetCoreStatus(nmCPUDef cpuDef, string coreStatus)
        {
            object[] param_list = new object[2] { cpuDef, coreStatus };
            // Status strings are compared with the nmMUISupport resource values, so callers must
            // pass those exact strings.
            Invoke(new SetStatusDelegate(SetCoreStatusSafe), param_list);
        }

        public void IncCoreCalcNum(nmCPUDef cpuDef)
        {
            object[] param_list = new object[1] { cpuDef };
            Invoke(new nmCalcStationStatus.IncCoreCalcNumDelegate(IncCoreCalcNumSafe), param_list);
        }

        public string SelectedCoreName
        {
            get
            {
                // Always goes through Invoke, even when called on the UI thread, and returns the
                // first selected row's name or "".
                return (string)Invoke(new GetStringDelegate(GetSelectedCoreNameSafe));
            }
        }

        public string SelectedCoreStatus
        {
            get
            {
                return (string)Invoke(new GetStringDelegate(GetSelectedCoreStatusSafe));
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public nmCPUDef SelectedCore
        {
            get
            {
                // This property marshals only when InvokeRequired. On the UI thread it calls the
                // Safe method directly.
                if (InvokeRequired)
                {
                    return (nmCPUDef)Invoke(new Func<nmCPUDef>(GetSelectedCpuDefSafe));
                }

                return GetSelectedCpuDefSafe();
            }

            set
            {
                // The setter takes the same path, so assigning SelectedCore from any thread
                // changes the selection on the UI thread.
                if (InvokeRequired)
                {
                    Invoke((Action)(() => SetSelectedCpuDefSafe(value)));
                }
                else
                {
                    SetSelectedCpuDefSafe(value);
                }
            }
        }

        private nmCpuStatus[] CalcTimeUpdate(TimeSpan newTime)
        {
            return null;
        }

        public event OnCalcStationChangeHandler OnCalcStationChange;

        protected virtual void RaiseOnCalcStationChange()
        {
            if (OnCalcStationChange != null)
            {
                // Passes the currently selected cpuDef to subscribers through MTDelegate.Invoke.
                MTDelegate.Invoke(OnCalcStationChange, new object[] { GetSelectedCpuDefSafe() });
            }
        }

        private void lvCalcStationList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Fires only when a row is selected; a change that leaves the selection empty raises
            // nothing.
            if (SelectedItems.Count > 0)
            {
                RaiseOnCalcStationChange();
            }
        }

        private void timer_Tick(object sender, System.EventArgs e)
        {
            // The increment is exactly timer.Interval (1 s), not measured wall time, so _calcTime
            // counts only the ticks that have run.
            TimeSpan timeIncr = new System.TimeSpan(0, 0, 0, 0, timer.Interval);

            // Можно полагать, что время по таймеру считает корректно
            _calcTime = _calcTime.Add(timeIncr);

            foreach (System.Windows.Forms.ListViewItem item in lvCalcStationList.Items)
            {
                string status = item.SubItems[1].Text;
                nmCpuStatus cpu = (nmCpuStatus)item.Tag;

                // Only Running rows accumulate time. Waiting and finished rows keep their
                // displayed values.
                if (nmMUI.nmMUISupport.LORNETRO_CalcStationStatus_Running == status)
                {
                    // The total advances by one tick, for example 9 s to 10 s. Column 3 shows the
                    // time since Started on the shared clock.
                    cpu.FullCalcDuration = cpu.FullCalcDuration.Add(timeIncr);

                    item.SubItems[3].Text = Format(_calcTime.Subtract(cpu.Started)); // расчетное время итерации

                    // если приращение отрицательное - обнуляем
                    TimeSpan lastTime = System.TimeSpan.Parse(item.SubItems[5].Text);
                    // If the new total is below the value column 5 already shows, such as a total
                    // just parsed back at a lower rounded value, the in-memory total is raised to
                    // the displayed one. Otherwise column 5 shows the new total.
                    if (cpu.FullCalcDuration.TotalSeconds < lastTime.TotalSeconds)
                    {
                        cpu.FullCalcDuration = lastTime;
                    }
                    else
                    {
                        item.SubItems[5].Text = Format(cpu.FullCalcDuration);
                    }
                }
            }
        }


        /// <summary>
        /// Возвращает XML-элемент, содержащий данные о расчетных станциях.
        /// <para>Структура XML:</para>
        /// <para>    &lt;CalcStations&gt;</para>
        /// <para>        &lt;CalcStationInfo name="***" status="***" transactions="***" timeCurRun="***" timeLastRun="***" timeSummaryRun="***" /&gt;</para>
        /// <para>        ...</para>
        /// <para>    &lt;/CalcStations&gt;</para>
        /// </summary>
        public XElement GetCalcStationStatusInXML()
        {
            // Locks on the control instance while reading the rows. Rows are emitted in list
            // order, and an empty list yields an empty CalcStations element.
            lock (this)
            {
                List<XElement> xcalc = new List<XElement>();
                foreach (System.Windows.Forms.ListViewItem item in lvCalcStationList.Items)
                {
                    xcalc.Add(GetCalcStationStatusInXML(item));
                }

                return new XElement("CalcStations", xcalc);
            }
        }

        private XElement GetCalcStationStatusInXML(System.Windows.Forms.ListViewItem item)
        {
            // Attribute values are copied verbatim from the column text, so the times are in
            // Format's hh:mm:ss form and the status is the localized string.
            return new XElement("CalcStationInfo",
                new XAttribute("name", item.Text),
                new XAttribute("status", item.SubItems[1].Text),
                new XAttribute("transactions", item.SubItems[2].Text),
                new XAttribute("timeCurRun", item.SubItems[3].Text),
                new XAttribute("timeLastRun", item.SubItems[4].Text),
                new XAttribute("timeSummaryRun", item.SubItems[5].Text));
        }
    }
}
