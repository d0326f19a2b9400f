/*
 * Lets a subscriber swap the grid's text editor for a NumericUpDown while a text-box cell is being
 * edited. When editing starts and an InitNudEditor handler returns true, the grid hides its own
 * TextBox editor and lays the spinner over it in the same parent. Spinner text is copied into that
 * hidden TextBox whenever the value changes and when the spinner loses focus, and then the grid
 * ends the edit. The hidden editor and edited cell references link these handlers and are cleared
 * after each commit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace nmWinControls
{
    public class lornetroDataGridView : DataGridView
    {
        public lornetroDataGridView()
        {
            // Creates the components container that Dispose releases.
            InitializeComponent();

            // The spinner starts hidden as a child of the grid; during an edit it moves into the
            // editing control's parent, and it is put back into the grid's Controls afterwards.
            this.nudEditor = new NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.nudEditor)).BeginInit();
            this.SuspendLayout();
            this.nudEditor.Location = new System.Drawing.Point(12, 68);
            this.nudEditor.Name = "nudEditor";
            this.nudEditor.Size = new System.Drawing.Size(98, 22);
            this.nudEditor.TabIndex = 8;
            this.nudEditor.Visible = false;
            this.nudEditor.ValueChanged += new System.EventHandler(this.nudEditor_ValueChanged);
            this.nudEditor.VisibleChanged += new System.EventHandler(this.nudEditor_VisibleChanged);
            this.nudEditor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nudEditor_KeyDown);
            this.nudEditor.Leave += new System.EventHandler(this.nudEditor_Leave);
            this.Controls.Add(this.nudEditor);
            ((System.ComponentModel.ISupportInitialize)(this.nudEditor)).EndInit();
            this.ResumeLayout(false);

            EditingControlShowing += this_EditingControlShowing;
            DefaultCellStyle.SelectionBackColor = nmSharedConst.lornetroColor.BackHighlight;
        }

        public delegate bool InitNudEditorEventHandler(object sender, NumericUpDown nudEditor);
        public event InitNudEditorEventHandler InitNudEditor;
        /// <summary>
        /// True only when a handler exists, runs without throwing and returns true; with several
        /// handlers the last one's result counts. An exception is logged and gives false, so the
        /// plain text editor stays in use.
        /// </summary>
        public bool RaiseInitNudEditor()
        {
            if (InitNudEditor == null) return false;
            try
            {
                return InitNudEditor.Invoke(this, nudEditor);
            }
            catch (Exception e)
            {
                nmShared.SharedLog.AddToLog("lornetroDataGridView.RaiseInitNudEditor", e, true);
                return false;
            }
        }

        NumericUpDown nudEditor;
        TextBox dfHiddenEditor;
        DataGridViewCell _cellNudEdited;
        /// <summary>
        /// Shown in the spinner when the edited cell's Value is null, so an empty cell starts at 1.
        /// </summary>
        public decimal NudEditorDefaultValue = decimal.One;
        bool _nudEditor_ValueChanged_ignore;
        bool _called_SetCurrentCellAddressCore;
        void ApplyNudEditorChanges()
        {
            try
            {
                // The grid commits the hidden TextBox's text, so the spinner text must be copied
                // there before EndEdit.
                if (dfHiddenEditor != null) dfHiddenEditor.Text = nudEditor.Text;
                nudEditor_ValueChanged(null, null);

                nudEditor.Hide();
                if (Controls.IndexOf(nudEditor) < 0) Controls.Add(nudEditor);
                ((Form)TopLevelControl).Validate();
                Update();

                EndEdit();
            }
            catch (Exception ex)
            {
                nmShared.SharedLog.AddToLog("ApplyNudEditorChanges", ex, true);
            }

            // Cleared outside the try so a later edit never writes into a stale editor.
            _cellNudEdited = null;
            dfHiddenEditor = null;
        }

        void this_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Other cell types keep their own editing control.
            if (!(CurrentCell is DataGridViewTextBoxCell)) return;
            _cellNudEdited = CurrentCell;

            // A text-box cell's editing control derives from TextBox; it stays hidden and only
            // carries the spinner's text.
            dfHiddenEditor = (TextBox)e.Control;
            if (!RaiseInitNudEditor())
            {
                dfHiddenEditor = null;
                nudEditor.Hide();
                if (Controls.IndexOf(nudEditor) < 0) Controls.Add(nudEditor);
                return;
            }

            // Origin (0,0) within the editing control's parent, sized to the cell: a 100x22 cell
            // gives a 100x22 spinner.
            var p = new Point(0, 0);
            var s = CurrentCell.Size;
            
            dfHiddenEditor.Hide();
            if (dfHiddenEditor.Parent.Controls.IndexOf(nudEditor) < 0) dfHiddenEditor.Parent.Controls.Add(nudEditor);
            nudEditor.SetBounds(p.X, p.Y, s.Width, s.Height);
            nudEditor.Text = CurrentCell.Value == null ? NudEditorDefaultValue.ToString() : CurrentCell.Value.ToString();
            // Showing it fires VisibleChanged, which moves focus into the spinner.
            nudEditor.Show();
        }

        void nudEditor_ValueChanged(object sender, EventArgs e)
        {
            if (_nudEditor_ValueChanged_ignore) return;
            if (dfHiddenEditor == null || nudEditor == null) return;
            dfHiddenEditor.Text = nudEditor.Text;
        }

        void nudEditor_Leave(object sender, EventArgs e)
        {
            if (dfHiddenEditor != null && nudEditor != null) dfHiddenEditor.Text = nudEditor.Text;
            // When focus has gone back to the grid itself, the text is copied but the edit stays
            // open.
            if (Focused) return;
            ApplyNudEditorChanges();
            dfHiddenEditor = null;
            nudEditor.Hide();
            if (Controls.IndexOf(nudEditor) < 0) Controls.Add(nudEditor);
        }

        void nudEditor_KeyDown(object sender, KeyEventArgs e)
        {
            var cell = CurrentCell;
            // Escape resets the spinner to the stored value, or the default when null, and then
            // commits, so the cell keeps its old value; Return commits the current value; other
            // keys do nothing here.
            if (e.KeyCode == Keys.Escape)
            {
                nudEditor.Text = cell.Value == null ? NudEditorDefaultValue.ToString() : cell.Value.ToString();
                nudEditor_Leave(null, null);
            }
            else if (e.KeyCode == Keys.Return)
            {
                nudEditor_Leave(null, null);
            }
        }

        void nudEditor_VisibleChanged(object sender, EventArgs e)
        {
            if (nudEditor.Visible) nudEditor.Focus();
        }

        protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
        {
            // A nested call made while the base method is still running returns false at once;
            // finally clears the flag even when the base call throws.
            if (_called_SetCurrentCellAddressCore) return false;
            _called_SetCurrentCellAddressCore = true;
            try
            {
                return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
            }
            catch (Exception e)
            {
                nmShared.SharedLog.AddToLog("lornetroDataGridView.SetCurrentCellAddressCore", e, true);
                return false;
            }
            finally
            {
                _called_SetCurrentCellAddressCore = false;
            }
        }

        IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            // The container is released only on an explicit Dispose, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            components = new Container();
        }
    }
}
