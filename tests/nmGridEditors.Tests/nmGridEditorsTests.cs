using System.Data;
using System.Drawing;
using System.Windows.Forms;
using nmGridEditors;
using Tests;
using Xunit;

public class nmGridEditorsTests
{
    static nmGridEditorsTests() { Ui.Init(); }

    class ComboColumn : nmDataGridComboBoxColumn
    {
        public void EditCell(CurrencyManager cm, int row, Rectangle bounds) { Edit(cm, row, bounds, false, null, true); }
        public bool CommitCell(CurrencyManager cm, int row) { return Commit(cm, row); }
    }

    [Fact]
    public void ComboEditsTheCellOverItAndCommitsOnlyTheEditedRow()
    {
        var table = new DataTable("t");
        table.Columns.Add("Type", typeof(string));
        table.Rows.Add("min");
        table.Rows.Add("min");
        var col = new ComboColumn { MappingName = "Type", HeaderText = "Type" };
        col.ComboBox.Items.AddRange(new object[] { "min", "max" });
        var style = new DataGridTableStyle { MappingName = "t" };
        style.GridColumnStyles.Add(col);
        var grid = new DataGrid { Dock = DockStyle.Fill };
        grid.TableStyles.Add(style);
        var f = new Form();
        f.Controls.Add(grid);
        grid.DataSource = table;
        string shownText = null;
        bool visible = false, otherRow = true, editedRow = false;
        f.Shown += (s, e) =>
        {
            var cm = (CurrencyManager)grid.BindingContext[table];
            Rectangle cell = grid.GetCellBounds(0, 0);
            col.EditCell(cm, 0, cell);
            shownText = col.ComboBox.Text;
            visible = col.ComboBox.Visible && col.ComboBox.Location == cell.Location && col.ComboBox.Width == cell.Width && col.ComboBox.Parent == grid;
            col.ComboBox.SelectedIndex = 1;
            otherRow = col.CommitCell(cm, 1);
            editedRow = col.CommitCell(cm, 0);
            f.Close();
        };
        Application.Run(f);
        Assert.Equal("min", shownText);
        Assert.True(visible);
        Assert.False(otherRow);
        Assert.True(editedRow);
        Assert.Equal("max", table.Rows[0]["Type"]);
        Assert.Equal("min", table.Rows[1]["Type"]);
    }
}
