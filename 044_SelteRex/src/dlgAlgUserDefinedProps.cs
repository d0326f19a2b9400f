/*
 * Edits a user-defined formula for each output parameter and pushes the edits into a shared model.
 * The constructor stores a copy of each parameter's user-defined algorithm in _algsOld as a
 * baseline. The combo box picks the parameter and the text box edits its formula. Recalculating
 * writes the field into the live model algorithm and raises NeedRecalculation. Apply copies the
 * live formulas into the baseline and Cancel writes the baseline back. Undo history comes from the
 * text captured on KeyDown plus a snapshot taken 500 ms after typing stops, and
 * freeze_dfFormula_TextChanged hides programmatic text changes from that history.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using iosoLog;
using CalraTo;
using nmWinControls;

namespace SelteRex {
    public class dlgAlgUserDefinedProps : Form {
        /// <summary>
        /// Stays false while the constructor runs, so the selection change it triggers neither
        /// prompts, recalculates nor raises events.
        /// </summary>
        private bool _loaded;
        private SelteRexModel _model;

        public dlgAlgUserDefinedProps()
            : this(null, null, -1, double.NaN, double.NaN) {
        }

        private enum UndoRedoAction {
            Undo = 0,
            Redo = 1,
        }

        /// <summary>
        /// Holds one entry per combo item in the same order, so index i here and combo index i
        /// refer to the same parameter.
        /// </summary>
        List<SelteRexModel.Algorithms.UserDefined> _algsOld = new List<SelteRexModel.Algorithms.UserDefined>();
        /// <summary>
        /// Debounces history snapshots: every edit restarts it and the first tick records the
        /// field.
        /// </summary>
        Timer _timerUndoRedo = new Timer();
        /// <summary>
        /// Ordered formula snapshots; _undoRedoPos below is the index of the one currently shown,
        /// or -1 when the list is empty.
        /// </summary>
        List<UndoRedoItem> _undoRedoList = new List<UndoRedoItem>();
        /// <summary>
        /// Index shown before the current selection change; -1 until the first change completes,
        /// which skips the save prompt.
        /// </summary>
        int _oldCmbOutParamsIndex = -1;        
        int _undoRedoPos = -1;
        /// <summary>
        /// Text and caret captured on each KeyDown before the key edits the field; they become the
        /// first history entry.
        /// </summary>
        string _undoRedoText = "";
        int _undoRedoTextPos = -1;

        /// <summary>
        /// Pos is the caret offset to restore; a value below zero leaves the caret where it is.
        /// </summary>
        class UndoRedoItem {
            public string Text;
            public UndoRedoItem() : this(null, -1) {
                
            }
            public int Pos = -1;
            public UndoRedoItem(string text, int pos) {
                Text = text;
                Pos = pos;
            }
        }
        
        /// <summary>
        /// Combo items follow the order of outParamCols, and selectedParamIndex is an index into
        /// that list.
        /// </summary>
        public dlgAlgUserDefinedProps(SelteRexModel model, List<DataGridViewColumn> outParamCols, int selectedParamIndex, double minX, double maxX) {
            InitializeComponent();
            InitTextValues();
            lblXRange.Text = string.Format(nmMUI.nmMUISupport.Approximator.dlgAlgUserDefinedProps.lblXRange_FormatText, Utils.SmartRound(minX, 999, 4), Utils.SmartRound(maxX, 999, 4));
            _model = model;
            foreach (DataGridViewColumn col in outParamCols) {
                cmbOutParams.Items.Add(new frmMain.iosoDataGridViewColumn(col));
                SelteRexModel.Algorithms alg = _model.AlgorithmList[DataGridViewColumnEx.Info(col).ParamIndex];
                SelteRexModel.Algorithms.UserDefined alg_UD = (SelteRexModel.Algorithms.UserDefined)alg[SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_UserDefined_Name];
                // The copy is the baseline that Cancel restores and Apply overwrites; later edits
                // go to the live algorithm.
                _algsOld.Add((SelteRexModel.Algorithms.UserDefined)alg_UD.CreateCopy());
            }            
            // Fires cmbOutParams_SelectedIndexChanged while _loaded is false, which loads the
            // formula and sets _oldCmbOutParamsIndex.
            cmbOutParams.SelectedIndex = selectedParamIndex;
            _timerUndoRedo.Interval = 500;
            _timerUndoRedo.Tick += _timerUndoRedo_Tick;
            _loaded = true;
        }

        private void InitTextValues() {
            Text = nmMUI.nmMUISupport.Approximator.dlgAlgUserDefinedProps.Text;
            this.pbApply.Text = nmMUI.nmMUISupport.Approximator.dlgAlgUserDefinedProps.pbApply_Text;
            this.pbOk.Text = nmMUI.nmMUISupport.Approximator.dlgAlgUserDefinedProps.pbOk_Text;
            this.pbCancel.Text = nmMUI.nmMUISupport.Approximator.dlgAlgUserDefinedProps.pbCancel_Text;
            this.toolTip.SetToolTip(this.pbRecalculate, nmMUI.nmMUISupport.Approximator.dlgAlgUserDefinedProps.pbRecalculate_ToolTipText);
            this.toolTip.SetToolTip(this.pbPasteFromClipboard, nmMUI.nmMUISupport.Approximator.dlgAlgUserDefinedProps.pbPasteFromClipboard_ToolTipText);
            this.toolTip.SetToolTip(this.pbCopyToClipboard, nmMUI.nmMUISupport.Approximator.dlgAlgUserDefinedProps.pbCopyToClipboard_ToolTipText);
        }

        public string SelectedFormula {
            get { return dfFormula.Text; }
        }

        public int SelectedParamIndex {
            get { return cmbOutParams.SelectedIndex; }
        }

        /// <summary>
        /// Goes from combo item to column, from the column's ParamIndex to the model's algorithm
        /// set, then to the entry under the user-defined name; it returns the live object, not the
        /// baseline copy.
        /// </summary>
        public SelteRexModel.Algorithms.UserDefined GetAlgorithm(int comboIndex) {
            DataGridViewColumn col = ((frmMain.iosoDataGridViewColumn)cmbOutParams.Items[comboIndex]).BaseColumn;
            SelteRexModel.Algorithms alg = _model.AlgorithmList[DataGridViewColumnEx.Info(col).ParamIndex];
            SelteRexModel.Algorithms.Algorithm alg_UD = alg[SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_UserDefined_Name];
            return (SelteRexModel.Algorithms.UserDefined)alg_UD;
        }

        public SelteRexModel.Algorithms.Algorithm SelectedAlgorithm {
            get {                
                return GetAlgorithm(cmbOutParams.SelectedIndex);
            }
        }

        /// <summary>
        /// Moves one step through the history and shows that entry. Example: with entries [A,B,C]
        /// at position 2, Undo moves to 1 and shows B; Undo stays enabled because 1 &gt; 0 and Redo
        /// becomes enabled because 1 &lt; 2.
        /// </summary>
        private void UndoRedo(UndoRedoAction action) {            
            if (_undoRedoPos > _undoRedoList.Count) {
                _undoRedoPos = _undoRedoList.Count - 1;
            }
            if (action == UndoRedoAction.Undo) {
                // Undo never moves below the first entry, so the oldest text stays reachable.
                if (_undoRedoPos > 0) {
                    _undoRedoPos--;
                }
            }
            else {
                if (_undoRedoPos < _undoRedoList.Count) {
                    _undoRedoPos++;
                }
            }
            // Only a position that names a real entry changes the field.
            if (_undoRedoPos >= 0 && _undoRedoPos < _undoRedoList.Count) {
                // Freezing stops dfFormula_TextChanged from treating the restored text as a new
                // edit and cutting off the redo tail. The previous value is restored so callers
                // that had already frozen keep their state.
                var oldFreezeFormulaChanged = freeze_dfFormula_TextChanged;
                freeze_dfFormula_TextChanged = true;
                try {
                    dfFormula.Text = _undoRedoList[_undoRedoPos].Text;
                    dfFormula.SelectionLength = 0;
                    if (_undoRedoList[_undoRedoPos].Pos >= 0 &&
                        _undoRedoList[_undoRedoPos].Pos <= dfFormula.TextLength) {
                        dfFormula.SelectionStart = _undoRedoList[_undoRedoPos].Pos;
                    }                                        
                }
                finally {
                    freeze_dfFormula_TextChanged = oldFreezeFormulaChanged;
                }
            }
            // An empty history resets both buttons and the position.
            if (_undoRedoList.Count == 0) {
                UndoRedoClear();                
            }
            else {
                pbUndoEnabled = _undoRedoPos > 0;
                pbRedoEnabled = _undoRedoPos >= 0 && _undoRedoPos < _undoRedoList.Count - 1;                
            }
            pbApplyCancelResetEnabled();
        }

        /// <summary>
        /// Appends and points at the new last entry; any redo tail has already been removed in
        /// dfFormula_TextChanged.
        /// </summary>
        private void UndoRedoAdd(string text, int pos) {
            _undoRedoList.Add(new UndoRedoItem(text, pos));
            _undoRedoPos = _undoRedoList.Count - 1;
            pbUndoEnabled = true;
        }

        private void UndoRedoAddFromFormulaField() {
            // The caret is recorded at the end of the selection.
            UndoRedoAdd(dfFormula.Text, dfFormula.SelectionStart + dfFormula.SelectionLength);
        }

        private void UndoRedoClear() {
            pbUndoEnabled = pbRedoEnabled = false;
            _undoRedoList.Clear();
            _undoRedoPos = -1;
            _undoRedoText = null;
            _undoRedoTextPos = -1;            
        }

        /// <summary>
        /// Keeps the button's Enabled state and its icon in step.
        /// </summary>
        private bool pbUndoEnabled {
            get { return pbUndo.Enabled; }
            set {
                pbUndo.Enabled = value;
                pbUndo.BackgroundImage = pbUndo.Enabled ? Properties.Resources.undo24 : Properties.Resources.undo24disabled;    
            }
        }

        private bool pbRedoEnabled {
            get { return pbRedo.Enabled; }
            set {
                pbRedo.Enabled = value;
                pbRedo.BackgroundImage = pbRedo.Enabled ? Properties.Resources.redo24 : Properties.Resources.redo24disabled;
            }
        }

        /// <summary>
        /// Compares the field with the live model formula, not with the _algsOld baseline.
        /// </summary>
        private void pbApplyCancelResetEnabled() {            
            pbApply.Enabled = pbCancel.Enabled = (dfFormula.Text != ((SelteRexModel.Algorithms.UserDefined)SelectedAlgorithm).Formula);
        }

        public event EventHandler NeedRecalculation;

        /// <summary>
        /// Returns false when the formula fails to prepare or a handler throws. Both errors show a
        /// message box. When the form is not loaded or nothing subscribes, it returns true and
        /// writes nothing to the model.
        /// </summary>
        private bool RaiseNeedRecalculation(bool getFormulaFromDataField = true) {
            if (!_loaded)
                return true;
            if (NeedRecalculation != null) {                
                var alg = (SelteRexModel.Algorithms.UserDefined)SelectedAlgorithm;
                if (getFormulaFromDataField && alg.Formula != SelectedFormula) {
                    alg.Formula = SelectedFormula;
                }                
                // Prepare runs only when the algorithm reports it is not prepared. A non-negative
                // LastErrorPos is put in front of the message.
                if (!alg.Prepared && !alg.Prepare(null)) {
                    nmMessageBox.ShowError(this, (alg.LastErrorPos >= 0 ? "Position: " + alg.LastErrorPos.ToString() + ". " : "") + alg.LastError, "Invalid Expression");
                    return false;
                }
                try {
                    NeedRecalculation(this, EventArgs.Empty);
                    return true;
                }
                catch (Exception) {
                    nmMessageBox.ShowError(this, "ERROR! Change the formula or settings.", "Error");
                    return false;
                }
            }
            return true;
        }

        public event EventHandler SelectedParameterChanged;

        /// <summary>
        /// Exceptions from subscribers are caught and ignored, so parameter switching continues.
        /// </summary>
        private void RaiseSelectedParameterChanged() {
            if (!_loaded)
                return;
            if (SelectedParameterChanged != null) {
                try {
                    SelectedParameterChanged(this, EventArgs.Empty);
                }
                catch (Exception) {

                }
            }
        }

        private void pbRecalculate_Click(object sender, EventArgs e) {
            RaiseNeedRecalculation(true);
        }

        /// <summary>
        /// The field is frozen and snapshots are recorded before and after, so one Undo returns to
        /// the text as it was before the paste.
        /// </summary>
        private void pbPasteFromClipboard_Click(object sender, EventArgs e) {
            var oldTextChanged = freeze_dfFormula_TextChanged;
            freeze_dfFormula_TextChanged = true;
            UndoRedoAddFromFormulaField();
            dfFormula.Text = Clipboard.GetText();
            UndoRedoAddFromFormulaField();
            pbApplyCancelResetEnabled();
            freeze_dfFormula_TextChanged = oldTextChanged;
        }

        private void pbCopyToClipboard_Click(object sender, EventArgs e) {
            Clipboard.Clear();
            Clipboard.SetText(dfFormula.Text);
        }

        /// <summary>
        /// On a change of parameter, asks about unsaved edits, then loads the new formula with a
        /// fresh history and recalculates.
        /// </summary>
        private void cmbOutParams_SelectedIndexChanged(object sender, EventArgs e) {
            // Re-selecting the same index returns here, which also ends the re-entry caused by the
            // revert below.
            if (_oldCmbOutParamsIndex == cmbOutParams.SelectedIndex) {
                return;
            }
            var alg = (SelteRexModel.Algorithms.UserDefined)SelectedAlgorithm;
            
            if (_loaded && _oldCmbOutParamsIndex >= 0) {                               
                var prevAlg = GetAlgorithm(_oldCmbOutParamsIndex);                
                // Yes writes the field into the previous parameter's live formula, not its
                // baseline, so Cancel can still undo it. No discards the edit.
                if (prevAlg.Formula != dfFormula.Text) {
                    switch (nmMessageBox.ShowQuestionYesNoCancel(string.Format("Сохранить изменения в формуле для параметра \"{0}\"?", (cmbOutParams.Items[_oldCmbOutParamsIndex]).ToString()))) {
                        case System.Windows.Forms.DialogResult.No:                            
                            break;
                        case System.Windows.Forms.DialogResult.Yes:
                            prevAlg.Formula = dfFormula.Text;
                            break;
                        default:
                            // Cancel or closing the question puts the old selection back.
                            cmbOutParams.SelectedIndex = _oldCmbOutParamsIndex;
                            return;
                    }
                }
            }
            
            var oldFreeze_dfFormula_TextChanged = freeze_dfFormula_TextChanged;
            freeze_dfFormula_TextChanged = true;
            // The history belongs to the previous parameter, so it is cleared before its text is
            // replaced.
            UndoRedoClear();
            dfFormula.Text = alg.Formula;
            freeze_dfFormula_TextChanged = oldFreeze_dfFormula_TextChanged;

            RaiseSelectedParameterChanged();
            // The field now equals alg.Formula, so this only prepares the formula and raises the
            // event.
            RaiseNeedRecalculation(true);
            pbApplyCancelResetEnabled();
            // Updated last, so the next prompt compares against this parameter.
            _oldCmbOutParamsIndex = cmbOutParams.SelectedIndex;
        }

        private void pbUndo_Click(object sender, EventArgs e) {
            UndoRedo(UndoRedoAction.Undo);
        }

        private void pbRedo_Click(object sender, EventArgs e) {
            UndoRedo(UndoRedoAction.Redo);
        }

        private void pbApply_Click(object sender, EventArgs e) {
            // The field text is committed to the model first so the baseline below includes it.
            if (!RaiseNeedRecalculation()) {
                // Keeps the dialog open when OK was pressed with a formula that failed, and keeps
                // the baseline, so Cancel still restores the formula applied before.
                this.DialogResult = System.Windows.Forms.DialogResult.None;
                return;
            }
            // Copies every parameter's live formula into the baseline, including those saved by
            // Yes in the switch prompt, so a later Cancel returns here.
            for (int i = 0; i < cmbOutParams.Items.Count; i++) {
                var item = (frmMain.iosoDataGridViewColumn)cmbOutParams.Items[i];
                var col = item.BaseColumn;
                SelteRexModel.Algorithms alg = _model.AlgorithmList[DataGridViewColumnEx.Info(col).ParamIndex];
                SelteRexModel.Algorithms.UserDefined alg_UD = (SelteRexModel.Algorithms.UserDefined)alg[SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_UserDefined_Name];
                _algsOld[i].Formula = alg_UD.Formula;
            }
            pbApplyCancelResetEnabled();
            UndoRedoClear();
        }

        private void pbOk_Click(object sender, EventArgs e) {
            // Applies first. The button's DialogResult of OK then closes the dialog unless the apply failed.
            pbApply_Click(sender, e);
        }

        /// <summary>
        /// Writes the baseline back into each parameter whose live formula differs and prepares it
        /// again. The button's DialogResult of Cancel then closes the dialog.
        /// </summary>
        private void pbCancel_Click(object sender, EventArgs e) {
            for (int i = 0; i < cmbOutParams.Items.Count; i++) {
                var item = (frmMain.iosoDataGridViewColumn)cmbOutParams.Items[i];
                var col = item.BaseColumn;
                SelteRexModel.Algorithms alg = _model.AlgorithmList[DataGridViewColumnEx.Info(col).ParamIndex];
                SelteRexModel.Algorithms.UserDefined alg_UD = (SelteRexModel.Algorithms.UserDefined)alg[SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_UserDefined_Name];
                if (alg_UD.Formula != _algsOld[i].Formula) {
                    alg_UD.Formula = _algsOld[i].Formula;
                    alg_UD.Prepare();
                }
            }
            UndoRedoClear();
            // Passing false stops the edited field text from overwriting the formulas just
            // restored.
            RaiseNeedRecalculation(false);
        }

        /// <summary>
        /// Handles user edits only, since programmatic changes are frozen or happen before load.
        /// </summary>
        private void dfFormula_TextChanged(object sender, EventArgs e) {
            if (!_loaded)
                return;
            if (freeze_dfFormula_TextChanged)
                return;
            if (_timerUndoRedo.Enabled) {
                _timerUndoRedo.Stop();
            }
            // For the first edit, the text captured on KeyDown before the keystroke becomes entry
            // 0, so Undo can return to it.
            if (_undoRedoList.Count == 0) {
                UndoRedoAdd(_undoRedoText, _undoRedoTextPos);
            }
            else {
                if (_undoRedoPos >= 0 && _undoRedoPos < _undoRedoList.Count - 1) {
                    // Typing after an undo drops the redo tail. Example: with 3 entries at
                    // position 0, this removes 2 entries starting at index 1.
                    _undoRedoList.RemoveRange(_undoRedoPos + 1, _undoRedoList.Count - _undoRedoPos - 1);
                    _undoRedoPos = _undoRedoList.Count - 1;
                    pbRedoEnabled = false;
                }
            }
            // Restarting here means a snapshot is taken only after 500 ms with no typing.
            _timerUndoRedo.Start();
            pbApplyCancelResetEnabled();
        }

        private void _timerUndoRedo_Tick(object sender, EventArgs e) {
            // The timer is one-shot. The snapshot is skipped when the last entry already matches
            // the field, as it does after a paste.
            _timerUndoRedo.Stop();
            if (_undoRedoList.Count > 0 && _undoRedoList[_undoRedoList.Count - 1].Text == dfFormula.Text)
                return;
            UndoRedoAddFromFormulaField();  
        }

        bool freeze_dfFormula_TextChanged = false;
        /// <summary>
        /// Set by KeyDown when Ctrl+Z or Ctrl+Y was used for undo or redo. KeyPress, which follows
        /// for the same key, reads it so the text box does not also act on that key.
        /// </summary>
        bool handled = false;

        private void dfFormula_KeyDown(object sender, KeyEventArgs e) {
            handled = false;
            // Captured before the key changes the text; dfFormula_TextChanged uses it as the state
            // before the edit.
            _undoRedoText = dfFormula.Text;
            _undoRedoTextPos = dfFormula.SelectionStart + dfFormula.SelectionLength;            
            if (!e.Control)
                return;
            // An out-of-range position is pulled back to the last entry and the key is left
            // unhandled.
            if (_undoRedoPos > _undoRedoList.Count) {
                _undoRedoPos = _undoRedoList.Count - 1;
                return;
            }
            if (Keys.Z == e.KeyCode || Keys.Y == e.KeyCode) {
                UndoRedo((Keys.Z == e.KeyCode) ? UndoRedoAction.Undo : UndoRedoAction.Redo);
                handled = true;
            }            
        }

        private void dfFormula_KeyPress(object sender, KeyPressEventArgs e) {             
            e.Handled = handled;
        }

        /// <summary>
        /// Owns the tool tip, so Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlFormula;
        private System.Windows.Forms.Button pbPasteFromClipboard;
        private System.Windows.Forms.Button pbRecalculate;
        private System.Windows.Forms.TextBox dfFormula;
        private System.Windows.Forms.Button pbCopyToClipboard;
        private System.Windows.Forms.ComboBox cmbOutParams;
        private System.Windows.Forms.Label lblOutParams;
        private System.Windows.Forms.Label lblXRange;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button pbApply;
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.Button pbRedo;
        private System.Windows.Forms.Button pbUndo;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Several of the texts set here are replaced by InitTextValues and by the constructor.
        /// Apply and Cancel start disabled. The OK and Cancel buttons carry the DialogResult that
        /// closes the form after their Click handlers run.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.pnlFormula = new System.Windows.Forms.Panel();
            this.dfFormula = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbOutParams = new System.Windows.Forms.ComboBox();
            this.lblOutParams = new System.Windows.Forms.Label();
            this.lblXRange = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pbApply = new System.Windows.Forms.Button();
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.pbRedo = new System.Windows.Forms.Button();
            this.pbUndo = new System.Windows.Forms.Button();
            this.pbPasteFromClipboard = new System.Windows.Forms.Button();
            this.pbRecalculate = new System.Windows.Forms.Button();
            this.pbCopyToClipboard = new System.Windows.Forms.Button();
            this.pnlFormula.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlFormula
            // 
            this.pnlFormula.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlFormula.BackColor = System.Drawing.SystemColors.Window;
            this.pnlFormula.Controls.Add(this.pbRedo);
            this.pnlFormula.Controls.Add(this.pbUndo);
            this.pnlFormula.Controls.Add(this.pbPasteFromClipboard);
            this.pnlFormula.Controls.Add(this.pbRecalculate);
            this.pnlFormula.Controls.Add(this.dfFormula);
            this.pnlFormula.Controls.Add(this.pbCopyToClipboard);
            this.pnlFormula.Controls.Add(this.label1);
            this.pnlFormula.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.pnlFormula.Location = new System.Drawing.Point(13, 50);
            this.pnlFormula.Name = "pnlFormula";
            this.pnlFormula.Size = new System.Drawing.Size(692, 162);
            this.pnlFormula.TabIndex = 24;
            // 
            // dfFormula
            // 
            this.dfFormula.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dfFormula.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dfFormula.Location = new System.Drawing.Point(45, 0);
            this.dfFormula.Multiline = true;
            this.dfFormula.Name = "dfFormula";
            this.dfFormula.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.dfFormula.Size = new System.Drawing.Size(615, 162);
            this.dfFormula.TabIndex = 2;
            this.dfFormula.Text = "x";
            this.dfFormula.TextChanged += new System.EventHandler(this.dfFormula_TextChanged);
            this.dfFormula.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dfFormula_KeyDown);
            this.dfFormula.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dfFormula_KeyPress);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(36, 47);
            this.label1.TabIndex = 11;
            this.label1.Text = "y =";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cmbOutParams
            // 
            this.cmbOutParams.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbOutParams.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOutParams.FormattingEnabled = true;
            this.cmbOutParams.Location = new System.Drawing.Point(174, 10);
            this.cmbOutParams.Name = "cmbOutParams";
            this.cmbOutParams.Size = new System.Drawing.Size(531, 24);
            this.cmbOutParams.TabIndex = 22;
            this.cmbOutParams.SelectedIndexChanged += new System.EventHandler(this.cmbOutParams_SelectedIndexChanged);
            // 
            // lblOutParams
            // 
            this.lblOutParams.AutoSize = true;
            this.lblOutParams.Location = new System.Drawing.Point(11, 13);
            this.lblOutParams.Name = "lblOutParams";
            this.lblOutParams.Size = new System.Drawing.Size(145, 17);
            this.lblOutParams.TabIndex = 23;
            this.lblOutParams.Text = "Выходной параметр:";
            // 
            // lblXRange
            // 
            this.lblXRange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblXRange.AutoSize = true;
            this.lblXRange.Location = new System.Drawing.Point(12, 225);
            this.lblXRange.Name = "lblXRange";
            this.lblXRange.Size = new System.Drawing.Size(246, 17);
            this.lblXRange.TabIndex = 11;
            this.lblXRange.Text = "Для диапазона значений X: 0 .... 10";
            // 
            // pbApply
            // 
            this.pbApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbApply.Enabled = false;
            this.pbApply.Location = new System.Drawing.Point(388, 220);
            this.pbApply.Margin = new System.Windows.Forms.Padding(4);
            this.pbApply.Name = "pbApply";
            this.pbApply.Size = new System.Drawing.Size(101, 27);
            this.pbApply.TabIndex = 25;
            this.pbApply.Text = "Принять";
            this.pbApply.Click += new System.EventHandler(this.pbApply_Click);
            // 
            // pbCancel
            // 
            this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Enabled = false;
            this.pbCancel.Location = new System.Drawing.Point(604, 220);
            this.pbCancel.Margin = new System.Windows.Forms.Padding(4);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(101, 27);
            this.pbCancel.TabIndex = 27;
            this.pbCancel.Text = "Отмена";
            this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
            // 
            // pbOk
            // 
            this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pbOk.Location = new System.Drawing.Point(496, 220);
            this.pbOk.Margin = new System.Windows.Forms.Padding(4);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(101, 27);
            this.pbOk.TabIndex = 26;
            this.pbOk.Text = "OK";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // pbRedo
            // 
            this.pbRedo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbRedo.BackgroundImage = Properties.Resources.redo24disabled;
            this.pbRedo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbRedo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbRedo.Enabled = false;
            this.pbRedo.FlatAppearance.BorderSize = 0;
            this.pbRedo.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightCyan;
            this.pbRedo.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Honeydew;
            this.pbRedo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbRedo.Location = new System.Drawing.Point(660, 34);
            this.pbRedo.Name = "pbRedo";
            this.pbRedo.Size = new System.Drawing.Size(30, 30);
            this.pbRedo.TabIndex = 12;
            this.pbRedo.Click += new System.EventHandler(this.pbRedo_Click);
            // 
            // pbUndo
            // 
            this.pbUndo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbUndo.BackgroundImage = Properties.Resources.undo24disabled;
            this.pbUndo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbUndo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbUndo.Enabled = false;
            this.pbUndo.FlatAppearance.BorderSize = 0;
            this.pbUndo.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightCyan;
            this.pbUndo.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Honeydew;
            this.pbUndo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbUndo.Location = new System.Drawing.Point(660, 3);
            this.pbUndo.Name = "pbUndo";
            this.pbUndo.Size = new System.Drawing.Size(32, 32);
            this.pbUndo.TabIndex = 13;
            this.pbUndo.Click += new System.EventHandler(this.pbUndo_Click);
            // 
            // pbPasteFromClipboard
            // 
            this.pbPasteFromClipboard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbPasteFromClipboard.BackgroundImage = Properties.Resources.paste;
            this.pbPasteFromClipboard.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbPasteFromClipboard.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbPasteFromClipboard.FlatAppearance.BorderSize = 0;
            this.pbPasteFromClipboard.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightCyan;
            this.pbPasteFromClipboard.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Honeydew;
            this.pbPasteFromClipboard.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbPasteFromClipboard.Location = new System.Drawing.Point(660, 99);
            this.pbPasteFromClipboard.Name = "pbPasteFromClipboard";
            this.pbPasteFromClipboard.Size = new System.Drawing.Size(30, 30);
            this.pbPasteFromClipboard.TabIndex = 0;
            this.pbPasteFromClipboard.Click += new System.EventHandler(this.pbPasteFromClipboard_Click);
            // 
            // pbRecalculate
            // 
            this.pbRecalculate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbRecalculate.BackgroundImage = Properties.Resources.refresh;
            this.pbRecalculate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbRecalculate.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbRecalculate.FlatAppearance.BorderSize = 0;
            this.pbRecalculate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightCyan;
            this.pbRecalculate.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Honeydew;
            this.pbRecalculate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbRecalculate.Location = new System.Drawing.Point(660, 68);
            this.pbRecalculate.Name = "pbRecalculate";
            this.pbRecalculate.Size = new System.Drawing.Size(32, 32);
            this.pbRecalculate.TabIndex = 10;
            this.pbRecalculate.Click += new System.EventHandler(this.pbRecalculate_Click);
            // 
            // pbCopyToClipboard
            // 
            this.pbCopyToClipboard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbCopyToClipboard.BackgroundImage = Properties.Resources.copy;
            this.pbCopyToClipboard.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbCopyToClipboard.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbCopyToClipboard.FlatAppearance.BorderSize = 0;
            this.pbCopyToClipboard.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightCyan;
            this.pbCopyToClipboard.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Honeydew;
            this.pbCopyToClipboard.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbCopyToClipboard.Location = new System.Drawing.Point(660, 130);
            this.pbCopyToClipboard.Name = "pbCopyToClipboard";
            this.pbCopyToClipboard.Size = new System.Drawing.Size(32, 32);
            this.pbCopyToClipboard.TabIndex = 8;
            this.pbCopyToClipboard.Click += new System.EventHandler(this.pbCopyToClipboard_Click);
            // 
            // dlgAlgUserDefinedProps
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(716, 255);
            this.Controls.Add(this.pbApply);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.Controls.Add(this.lblXRange);
            this.Controls.Add(this.pnlFormula);
            this.Controls.Add(this.cmbOutParams);
            this.Controls.Add(this.lblOutParams);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(609, 300);
            this.Name = "dlgAlgUserDefinedProps";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Настройка пользовательской функции";
            this.pnlFormula.ResumeLayout(false);
            this.pnlFormula.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

}
