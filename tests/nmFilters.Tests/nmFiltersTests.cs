using System.Collections.Generic;
using System.Windows.Forms;
using nmFilters;
using nmGrid;
using Tests;
using Xunit;

public class nmFiltersTests
{
    static nmFiltersTests() { Ui.Init(); }

    [Fact]
    public void FillsTheGridOnLoadAndRaisesTheBoundEventsOfTheCurrentCell()
    {
        var events = new List<string>();
        var ctl = new nmFilterCtrl { Dock = DockStyle.Fill };
        ctl.UpdateGrid += (s, o) =>
        {
            var g = (nmGridCtl)o;
            g.ValueArr = new object[,] { { "", "x1", "x2" }, { "Lower", 0.0, "none" }, { "Upper", 1.0, 2.0 } };
            g.Tag = new int[] { 11, 12 };
            events.Add("update");
        };
        ctl.SetToNull += (s, id, lower) => events.Add("null " + id + " " + lower);
        ctl.CustomValue += (s, id, lower) => events.Add("custom " + id + " " + lower);
        ctl.SetAllToNull += s => events.Add("all");
        int cols = 0;
        var f = new Form();
        f.Controls.Add(ctl);
        Ui.Show(f, () =>
        {
            var grid = Ui.Find<nmGridCtl>(ctl, g => true);
            cols = grid.ColumnArr.Length;
            grid.Grid.Row = 2; grid.Grid.Col = 2;
            Ui.Find<Button>(ctl, b => b.Text == nmMUI.nmMUISupportForm.nmFilters_nmFilterCtrl_Button_pbNone_Text).PerformClick();
            grid.Grid.Row = 1; grid.Grid.Col = 1;
            Ui.Find<Button>(ctl, b => b.Text == nmMUI.nmMUISupportForm.nmFilters_nmFilterCtrl_Button_pbCustomVal_Text).PerformClick();
            Ui.Find<Button>(ctl, b => b.Text == nmMUI.nmMUISupportForm.nmFilters_nmFilterCtrl_Button_pbClearAll_Text).PerformClick();
        });
        Assert.Equal(3, cols);
        Assert.Equal(new[] { "update", "null 12 False", "custom 11 True", "all" }, events);
    }
}
