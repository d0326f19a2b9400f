/*
 * Shows a live log in a virtual-mode list view and filters it by core, by model and by three
 * journal kinds. Every message received is kept in _mainLog, and the rows shown come from
 * _filteredLog. A toolbar change copies _lastFilterConditions, changes one field and calls
 * UpdateList. UpdateList rebuilds the filtered list only when the conditions differ from the last
 * ones; otherwise it just appends the new message. InitLog must run first, because it fills the
 * name/ID dictionaries that the selection handlers and row building look up. Callers on other
 * threads add messages and clear the log through Invoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using System.IO;

using nmShared;
using nmSharedConst;
using nmWinControls;
using nmProjInfo;
using System.ServiceModel;
using nmMUISupport = nmMUI.nmMUISupport;
using nmMUI;
using nmRegMUIConst;

namespace nmStatus
{
    /// <summary>
    /// Current filter state. InitLog maps its "All" caption to coreID -1 and modelID 0.
    /// </summary>
    public struct FilterConditions
    {
        public int coreID;
        public uint modelID;
        public bool general;
        public bool stdout;
        public bool stderror;

        /// <summary>
        /// Compares all five fields. UpdateList uses the result to choose between a full rebuild
        /// and an append.
        /// </summary>
        public bool IsEqual(FilterConditions conditions)
        {
            return this.coreID == conditions.coreID && 
                this.modelID == conditions.modelID && 
                this.general == conditions.general && 
                this.stdout == conditions.stdout && 
                this.stderror == conditions.stderror;
        }

        /// <summary>
        /// Returns a new value with the same five fields. Each handler edits one field of this
        /// copy, and UpdateList stores it only after filtering.
        /// </summary>
        public FilterConditions CreateCopy()
        {
            return new FilterConditions() { 
                coreID = this.coreID, 
                modelID = this.modelID, 
                general = this.general, 
                stdout = this.stdout, 
                stderror = this.stderror };
        }
    }
    public static class LogListExtension
    {
        /// <summary>
        /// Returns a new list holding the messages that pass IsInFilter, in their original order.
        /// The source list is left unchanged, and an empty source gives an empty list.
        /// </summary>
        public static List<LogMessage> Filter(this List<LogMessage> curList, FilterConditions conditions)
        {
            List<LogMessage> tempList = new List<LogMessage>();
            foreach (LogMessage curMes in curList)
            {
                if (curMes.IsInFilter(conditions))
                {
                    tempList.Add(curMes);
                }
            }
            return tempList;
        }
    }
	
	public partial class nmVisualLog : UserControl
    {
        /// <summary>
        /// Called by the close button; while null, the button does nothing.
        /// </summary>
        public MethodInvoker hCloseNeed;

        /// <summary>
        /// Null until the first UpdateList and again after ClearLogSafe. A null value makes
        /// UpdateList rebuild it from _mainLog.
        /// </summary>
        List<LogMessage> _filteredLog = null;
        List<LogMessage> _mainLog = new List<LogMessage>();
        nmProjInfoCls _projInfo;
        
        /// <summary>
        /// The four dictionaries are kept as two matching pairs by InitLog. The selection handlers
        /// turn combo captions into IDs; the name-by-ID maps turn IDs back into text for rows and
        /// saved files.
        /// </summary>
        Dictionary<int, string> _coresNameById = new Dictionary<int, string>();
        Dictionary<uint, string> _modelsNameById = new Dictionary<uint, string>();
        Dictionary<string, int> _coresIdByName = new Dictionary<string, int>();
        Dictionary<string, uint> _modelsIdByName = new Dictionary<string, uint>();

        FilterConditions _lastFilterConditions;
        
        public nmVisualLog()
        {
            InitializeComponent();
			// Starts with all cores, all models and all three journals, which matches the
			// default-checked toolbar buttons.
			_lastFilterConditions.coreID = -1;
            _lastFilterConditions.modelID = 0;
            _lastFilterConditions.general = true;
            _lastFilterConditions.stdout = true;
            _lastFilterConditions.stderror = true;
			InitTextValuesnmStatusnmVisualLog();
        }

		//Функция для задания текстовых значений элементов управления (+ Texts).
		//Набор UserTools -> Copy-Paste TestValues
		private void InitTextValuesnmStatusnmVisualLog()
		{
		    tsbClose.ToolTipText = nmMUISupportForm.nmStatus_nmVisualLog_ToolStripButton_tsbClose_ToolTipText;
		    tslSource.Text = nmMUISupportForm.nmStatus_nmVisualLog_ToolStripLabel_tslSource_Text;
		    tslSource.ToolTipText = nmMUISupportForm.nmStatus_nmVisualLog_ToolStripLabel_tslSource_ToolTipText;
		    tscbSourceModel.ToolTipText = nmMUISupportForm.nmStatus_nmVisualLog_ToolStripComboBox_tscbSourceModel_ToolTipText;
		    tslFilter.Text = nmMUISupportForm.nmStatus_nmVisualLog_ToolStripLabel_tslFilter_Text;
		    tslFilter.ToolTipText = nmMUISupportForm.nmStatus_nmVisualLog_ToolStripLabel_tslFilter_ToolTipText;
		    tsbMainLog.Text = nmMUISupportForm.nmStatus_nmVisualLog_ToolStripButton_tsbMainLog_Text;
		    tsbMainLog.ToolTipText = nmMUISupportForm.nmStatus_nmVisualLog_ToolStripButton_tsbMainLog_ToolTipText;
		    tsbStdOut.Text = nmMUISupportForm.nmStatus_nmVisualLog_ToolStripButton_tsbStdOut_Text;
		    tsbStdOut.ToolTipText = nmMUISupportForm.nmStatus_nmVisualLog_ToolStripButton_tsbStdOut_ToolTipText;
		    tsbStdError.Text = nmMUISupportForm.nmStatus_nmVisualLog_ToolStripButton_tsbStdError_Text;
		    tsbStdError.ToolTipText = nmMUISupportForm.nmStatus_nmVisualLog_ToolStripButton_tsbStdError_ToolTipText;
		    chCategory.Text = nmMUISupportForm.nmStatus_nmVisualLog_ColumnHeader_chCategory_Text;
		    chSource.Text = nmMUISupportForm.nmStatus_nmVisualLog_ColumnHeader_chSource_Text;
		    chDateTime.Text = nmMUISupportForm.nmStatus_nmVisualLog_ColumnHeader_chDateTime_Text;
		    chType.Text = nmMUISupportForm.nmStatus_nmVisualLog_ColumnHeader_chType_Text;
		    chMessage.Text = nmMUISupportForm.nmStatus_nmVisualLog_ColumnHeader_chMessage_Text;
		    tsbSourceThread.ToolTipText = nmMUISupportForm.nmStatus_nmVisualLog_ToolStripComboBox_tsbSourceThread_ToolTipText;
		    toolStripLabel1.Text = nmMUISupportForm.nmStatus_nmVisualLog_ToolStripLabel_toolStripLabel1_Text;
		    tsbSaveLog.Text = nmMUISupportForm.nmStatus_nmVisualLog_ToolStripButton_tsbSaveLog_Text;
		    tsbSaveLog.ToolTipText = nmMUISupportForm.nmStatus_nmVisualLog_ToolStripButton_tsbSaveLog_ToolTipText;
		    tsbEnsureVisible.Text = nmMUISupportForm.nmStatus_nmVisualLog_ToolStripButton_tsbEnsureVisible_Text;
		    tsbEnsureVisible.ToolTipText = nmMUISupportForm.nmStatus_nmVisualLog_ToolStripButton_tsbEnsureVisible_ToolTipText;
		}
        
        /// <summary>
        /// Rebuilds both combo boxes and the dictionaries, then returns whether at least one model
        /// qualified. For a NO_DATAEXCHANGE project, only the "All" entry exists, so it returns
        /// false with no core entries and no selection set.
        /// </summary>
        public bool InitLog(ref nmProjInfoCls projInfo)
        {
            tscbSourceModel.Items.Clear(); 
            tsbSourceThread.Items.Clear();
            _modelsIdByName.Clear();
            _modelsNameById.Clear();
            _coresNameById.Clear();
            _coresIdByName.Clear();

            _projInfo = projInfo;

            string strAllCaption = nmMUISupportForm.nmStatus_nmVisualLog_CombsAll_Text;

            tscbSourceModel.Items.Add(strAllCaption);
            tsbSourceThread.Items.Add(strAllCaption);
            _modelsIdByName.Add(strAllCaption, 0);
            _modelsNameById.Add(0, strAllCaption);
            _coresIdByName.Add(strAllCaption, -1);
            _coresNameById.Add(-1, strAllCaption);

            foreach (nmModelInfo mdl in _projInfo.Models)
            {
				// Only models of a data-exchange project whose connection runs in SSHcommand mode
				// are listed.
				if ( (nmProjDataExchangeType.NO_DATAEXCHANGE != _projInfo.Type) &&
					(IosoConnectionModes.SSHcommand == _projInfo.Connections[mdl.connectionSettingsUID].ConnectionMode))
				{
					_modelsIdByName.Add(mdl.Name, mdl.ID);
					_modelsNameById.Add(mdl.ID, mdl.Name);
					tscbSourceModel.Items.Add(mdl.Name);
				}
            }

            if (tscbSourceModel.Items.Count == 1)
            {
                return false;
            }

            // In NMP mode, the used CPU at index i gets core ID i+1. For example, used CPUs at
            // indexes 0 and 2 get IDs 1 and 3, and index 1 is skipped. Dictionary.Add throws if
            // two used CPUs produce the same display name.
            if (_projInfo.Mode == nmProjectMode.NMP)
            {
                for (int i = 0; i < _projInfo._alCPUArr.Count; i++)
                {
                    nmCPUDef cpu = (nmCPUDef)_projInfo._alCPUArr[i];
                    if (cpu.bUsed)
                    {
                        string key = cpu.GenerateCoreDisplayName(_projInfo.Mode, i);
						int nCoreID = i + 1; //starts from 1
                        _coresIdByName.Add(key, nCoreID);
                        _coresNameById.Add(nCoreID, key);
                        tsbSourceThread.Items.Add(key);
                    }
                }
            }

            // In NM mode, there is a single core entry with ID 1.
            if (_projInfo.Mode == nmProjectMode.NM)
            {
			    //only main engine core, starts from 1
				string key = "Core 1";
				_coresIdByName.Add(key, 1);
				_coresNameById.Add(1, key);
				tsbSourceThread.Items.Add(key);
            }

            if (tscbSourceModel.Items.Count == 1)
            {
                return false;
            }

            // Selecting index 0 raises SelectedIndexChanged on both combos. Those handlers look up
            // the "All" caption and call UpdateList, which builds _filteredLog.
            tscbSourceModel.SelectedIndex = 0;
            tsbSourceThread.SelectedIndex = 0;
            return true;
        }

        public delegate void AddLogMessageDelegate(MessageCategory category, int coreID, uint modelID, System.DateTime timestamp, 
            JournalType type, string message);

        public void AddLogMessage(MessageCategory category, int coreID, uint modelID, System.DateTime timestamp, 
            JournalType type, string message)
        {
			// Invoke runs the add on the UI thread and blocks the caller until it finishes. It
			// needs the control's handle to exist.
			this.Invoke(new AddLogMessageDelegate(AddLogMessageSafe), category, coreID, modelID, timestamp, type, message);
        }

        private void AddLogMessageSafe(MessageCategory category, int coreID, uint modelID, System.DateTime timestamp,
            JournalType type, string message)
        {
            LogMessage curMesage = new LogMessage(category, coreID, modelID, timestamp, type, message);
            // Passing the current conditions keeps UpdateList on the cheap append path with no
            // rebuild.
            UpdateList(curMesage,_lastFilterConditions);
        }

        public void ClearLog()
        {
			this.Invoke(new MethodInvoker(ClearLogSafe));
        }

        /// <summary>
        /// Setting _filteredLog to null forces the next UpdateList to refilter. Because of that,
        /// the save button below always ends up disabled.
        /// </summary>
        public void ClearLogSafe()
        {
            if (_mainLog != null)
            {
                _mainLog.Clear(); 
            }
        
            if (_filteredLog != null)
            {
                _filteredLog.Clear();
                _filteredLog = null;
            }

            lvLogRecords.VirtualListSize = 0;
            tsbSaveLog.Enabled = _filteredLog != null && _filteredLog.Count > 0;
        }

        private void UpdateList(LogMessage newMessage, FilterConditions conditions)
        {
            // A change to any filter field forces a rebuild of the filtered list.
            bool FullUpdate = !conditions.IsEqual(_lastFilterConditions);
            
            if (_filteredLog == null || FullUpdate)
            {   
                // The rebuild happens before the new message is added to _mainLog, so the message
                // is appended below at most once.
                _filteredLog = _mainLog.Filter(conditions);
            }

            if (newMessage != null)
            {
                _mainLog.Add(newMessage);
                if (newMessage.IsInFilter(conditions))
                {
                    _filteredLog.Add(newMessage);
                }
            }

            // The list view then asks RetrieveVirtualItem for rows 0 to Count-1 of _filteredLog.
            lvLogRecords.VirtualListSize = _filteredLog.Count();

            lvLogRecords.Refresh();
            // Only a new message scrolls to the last row, and only while "Перематывать" is
            // checked. Filter changes keep the current scroll position.
            if (newMessage != null && lvLogRecords.VirtualListSize > 0 && tsbEnsureVisible.Checked)
            {
                lvLogRecords.EnsureVisible(lvLogRecords.VirtualListSize - 1);
            }

            // Stored last, so the comparison above always runs against the previous conditions.
            _lastFilterConditions = conditions;
            tsbSaveLog.Enabled = _filteredLog != null && _filteredLog.Count > 0;
        }

        /// <summary>
        /// The stdout and stderror buttons below follow the same pattern, each for its own flag.
        /// </summary>
        private void tsbMainLog_CheckedChanged(object sender, EventArgs e)
        {
            FilterConditions newFilterConditions = _lastFilterConditions.CreateCopy();
            newFilterConditions.general = tsbMainLog.Checked;
            UpdateList(null,newFilterConditions);
            return;
        }

        private void tsbStdOut_CheckedChanged(object sender, EventArgs e)
        {
            FilterConditions newFilterConditions = _lastFilterConditions.CreateCopy();
            newFilterConditions.stdout = tsbStdOut.Checked;
            UpdateList(null, newFilterConditions);
            return;
        }

        private void tsbStdError_CheckedChanged(object sender, EventArgs e)
        {
            FilterConditions newFilterConditions = _lastFilterConditions.CreateCopy();
            newFilterConditions.stderror = tsbStdError.Checked;
            UpdateList(null, newFilterConditions);
            return;
        }

        private void tsbSourceThread_Click(object sender, EventArgs e)
        {

        }

        private void tscbSourceModel_Click(object sender, EventArgs e)
        {

        }

        private void tsbSourceThread_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null when nothing is selected, such as after the items are cleared.
            if (tsbSourceThread.SelectedItem == null) return;
            FilterConditions newFilterConditions = _lastFilterConditions.CreateCopy();
            // Every caption in this combo was added together with a dictionary entry, so the
            // lookup finds it.
            newFilterConditions.coreID = this._coresIdByName[(string)tsbSourceThread.SelectedItem];
            UpdateList(null, newFilterConditions);
            return;
        }

        private void tscbSourceModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tscbSourceModel.SelectedItem == null) return;
            FilterConditions newFilterConditions = _lastFilterConditions.CreateCopy();
            newFilterConditions.modelID = this._modelsIdByName[(string)tscbSourceModel.SelectedItem];
            UpdateList(null, newFilterConditions);
            return;
        }

        private void lvLogRecords_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // e.ItemIndex stays below _filteredLog.Count because VirtualListSize is set from that
            // count.
            e.Item = _filteredLog[e.ItemIndex].ToListViewItem(this._coresNameById, this._modelsNameById);
        }

        private void tsbClose_Click(object sender, EventArgs e)
        {
            if (hCloseNeed != null)
            {
                hCloseNeed();
            }
        }
        
        public void EnableCloseButton(bool bEnable)
        {
            tsbClose.Enabled = bEnable;
        }

        private void tsbSaveLog_Click(object sender, EventArgs e)
        {
            // Nothing to save when the filtered view is empty or not yet built.
            if (_filteredLog == null || _filteredLog.Count <= 0) return;
            saveFileDialog.Filter = "IOSO SSH log (*.sshlog)|*.sshlog";
            saveFileDialog.FilterIndex = 0;
            if (DialogResult.OK != saveFileDialog.ShowDialog(this)) return;
            StringBuilder sb = new StringBuilder();
            // Only the currently filtered messages are written, one line each, with IDs shown
            // through the name dictionaries. WriteAllText overwrites any existing file.
            foreach (LogMessage item in _filteredLog)
            {
                sb.AppendLine(item.ToString(this._coresNameById, this._modelsNameById));
            }
            File.WriteAllText(saveFileDialog.FileName, sb.ToString());
        }        
    }
}
