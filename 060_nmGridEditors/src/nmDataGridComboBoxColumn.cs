/*
 * Replaces the text box editor of a data grid column with a drop-down-list combo box bound to a
 * DataRowView source. When a cell is edited, the combo is laid over the cell, filled with the
 * cell's current value and focused. Commit writes the combo's text back into the row, but only for
 * the row the last edit opened. Losing focus, or the combo leaving, hides both the combo and the
 * base text box.
 */
namespace nmGridEditors
{
    #region Using Directives

    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    using nmWinControls;

    #endregion

    public class nmDataGridComboBoxColumn : DataGridTextBoxColumn
    {
        #region Local Variables
        // First we declare copmboBox
        protected nmComboBoxEditor m_cmb = new nmComboBoxEditor();

        // We must keep track of the current row.
        protected int m_RowIndex = -1;
        #endregion Local Variables

        #region Constructor
        public nmDataGridComboBoxColumn()
        {
            m_cmb.Leave += new System.EventHandler(m_cmb_Leave);
            m_cmb.DropDownStyle = ComboBoxStyle.DropDownList;
        }
        #endregion

        #region Internal Helper Methods
        protected int ColIndex(CurrencyManager source)
        {
            DataRowView rowView = (DataRowView)source.Current;
            // Resolves the column by MappingName within the current row's table, so the index
            // matches positions in ItemArray.
            return rowView.Row.Table.Columns.IndexOf(rowView.Row.Table.Columns[MappingName]);
        }

        protected object ColValue(CurrencyManager source)
        {
            return ((DataRowView)source.Current).Row.ItemArray[ColIndex(source)];
        }
        #endregion Internal Helper Method

        #region Override Methods
        protected override void Edit(System.Windows.Forms.CurrencyManager source,
            int rowNum,
            System.Drawing.Rectangle bounds,
            bool readOnly)
        {
            nmMessageBox.Show("Edit1");
        }

        protected override void Edit(System.Windows.Forms.CurrencyManager source,
            int rowNum,
            System.Drawing.Rectangle bounds,
            bool readOnly,
            string instantText)
        {
            nmMessageBox.Show("Edit2");
        }

        protected override void Edit(System.Windows.Forms.CurrencyManager source,
            int rowNum,
            System.Drawing.Rectangle bounds,
            bool readOnly,
            string instantText,
            bool cellIsVisible)
        {
            // Read-only cells return before m_RowIndex changes, so no combo appears for them.
            if (readOnly) return;
            m_RowIndex = rowNum;

            m_cmb.Bounds = bounds;
            // A 21-pixel cell, for example, gives an item height of 16.
            m_cmb.ItemHeight = bounds.Height - 5;
            // Parenting to the text box's parent places the combo on the same control, so the cell
            // bounds line up.
            m_cmb.Parent = base.TextBox.Parent;
            m_cmb.Text = ColValue(source).ToString();
            m_cmb.Visible = cellIsVisible;
            m_cmb.Focus();
        }

        protected override void Abort(int rowNum)
        {
        }
        protected override bool Commit(CurrencyManager dataSource, int rowNum)
        {
            if (rowNum == m_RowIndex)
            {
                // ItemArray yields a copy, so the edited array is assigned back as a whole to
                // reach the row.
                object[] t = ((DataRowView)dataSource.Current).Row.ItemArray;
                t[ColIndex(dataSource)] = m_cmb.Text;
                ((DataRowView)dataSource.Current).Row.ItemArray = t;
                return true;
            }
            return false;
        }

        protected override void ConcedeFocus()
        {
            m_cmb.Visible = false;
            base.TextBox.Visible = false;
        }
        #endregion Override methods

        #region Event Handlers
        private void m_cmb_Leave(object sender, EventArgs e)
        {
            m_cmb.Visible = false;
            base.TextBox.Visible = false;
        }
        #endregion

        #region Public Properties
        // We must provide a form of access to the combobox.
        public nmComboBoxEditor ComboBox
        {
            get { return m_cmb; }
        }
        #endregion
    }
}
