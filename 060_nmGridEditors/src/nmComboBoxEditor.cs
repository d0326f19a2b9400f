namespace nmGridEditors
{
    using nmWinControls;

    /// <summary>
    /// The combo box that edits a grid cell: the column of nmDataGridComboBoxColumn and the combo
    /// columns of the task and filter grids show it over the cell being edited.
    /// </summary>
    public class nmComboBoxEditor : nmComboBox
    {
    }
}
