using System.Windows.Forms;

namespace nmProjSettings
{
    /// <summary>
    /// Column of NumericUpDownGridCell cells. AliasMaximum, when set, is the text shown instead of
    /// the cell's maximum value (and read back as the maximum).
    /// </summary>
    public class NumericUpDownGridColumn : DataGridViewColumn
    {
        public string AliasMaximum;

        public NumericUpDownGridColumn()
            : base(new NumericUpDownGridCell())
        {
        }
    }
}
