using System.IO;
using System.Windows.Forms;
using nmMain;
using nmProjInfo;
using nmSharedConst;
using Tests;
using Xunit;

// The tasks of a project the main program opens: their properties, and the demo limits (2 criteria, 5 variables,
// 5 constraints) that the engine stand-in's refusal leaves in force.
public class iosoTaskTests
{
    static iosoTaskTests() { Ui.Init(); }

    // Project > Optimization tasks > Task properties: a new description of task T alone, then a new name, are in the
    // project after Save and reopen.
    [Fact]
    public void TaskPropertiesAreKeptAfterSaveAndReopen()
    {
        iosoRunTests.WithProject((ctl, boxes) =>
        {
            // The menu asks first when it opens (that makes the task settings view); the view, shown, holds task T
            // selected in its tree, for which the item is enabled.
            ctl.MainVerbEnabled(nmMainVerbs.TaskProperties);
            ctl.nmNvgPnlButtonPress(nmNvgState.TaskSettings);
            Application.DoEvents();
            Assert.True(ctl.MainVerbEnabled(nmMainVerbs.TaskProperties));
            foreach (var (name, description) in new[] { ("T", "two criteria"), ("Tbeam", "two criteria") })
            {
                iosoSettingsTests.OnDialog<nmTaskSetting.dlgTaskNew>(d =>
                {
                    d.TaskName = name;
                    d.TaskDescription = description;
                    iosoSettingsTests.Field<Button>(d, "pbOk").PerformClick();
                });
                Assert.True(ctl.DoMainVerb(nmMainVerbs.TaskProperties));
                Assert.Equal(description, ctl.ProjInfo.Tasks[0].Description);
            }
            // Saved as File > Save does (ProjSave reads the program's version manifest beside the entry program,
            // which here is the test runner).
            string saved = Path.Combine(Path.GetDirectoryName(ctl.ProjInfo.ProjFilePath), "saved.opm");
            ctl.ProjInfo.SaveToBinaryFile(saved, false);
            nmProjInfoCls.UnlockSource();
            nmTaskInfo t = nmProjInfoCls.LoadFromBinaryFile(saved).Tasks[0];
            Assert.Equal("Tbeam", t.Name);
            Assert.Equal("two criteria", t.Description);
            Assert.Empty(boxes);
        });
    }

    // Project > Optimization tasks > Modify task, on a calculated task minimising three outputs: the demo allows
    // two criteria, so the program says so and the task is not taken into modification (its protocol stays).
    [Fact]
    public void ModifyRefusesATaskOverTheDemoCriteriaLimit()
    {
        iosoRunTests.WithProject((ctl, boxes) =>
        {
            // As above: the menu asks, the task settings view shows T selected.
            ctl.MainVerbEnabled(nmMainVerbs.TaskModify);
            ctl.nmNvgPnlButtonPress(nmNvgState.TaskSettings);
            Application.DoEvents();
            Assert.True(ctl.MainVerbEnabled(nmMainVerbs.TaskModify));
            Assert.True(ctl.DoMainVerb(nmMainVerbs.TaskModify));
            Assert.Contains("The number of criteria exceeds the maximum (2).", boxes);
            Assert.Equal(4, ctl.ProjInfo.Tasks.SelectedTask.CalcProtocol.Count);
            Assert.False(ctl.ProjInfo.Tasks.SelectedTask.PreReworkMode);
        }, outputs: 3);
    }

    // Project > Optimization tasks > Select task > Settings, "All parameters": y1 made min-max limited in the grid
    // (bounds 0..1), then 7 typed as its upper bound: the cell and the task keep 7, and so does the saved project.
    [Fact]
    public void BoundTypedInTheParametersGridIsKept()
    {
        iosoRunTests.WithProject((ctl, boxes) =>
        {
            // A task not yet calculated: editing it asks nothing.
            ctl.ProjInfo.Tasks.SelectedTask.CalcProtocol.Clear();
            ctl.nmNvgPnlButtonPress(nmNvgState.TaskSettings);
            Application.DoEvents();
            var view = (nmTaskSetting.nmTaskSettingCtl)iosoSettingsTests.Field<nmDetail.nmDetailCtl>(ctl, "nmDetailCtl1").ControlByIndex(nmNvgState.TaskSettings);
            DataGridView grid = iosoSettingsTests.Field<nmTaskSetting.nmParameters>(view, "nmParameters").OutputGrid;
            foreach (var (col, text) in new[] { (6, "Min-max limited"), (8, "7") })
            {
                grid.CurrentCell = grid.Rows[0].Cells[col];
                Assert.True(grid.BeginEdit(true));
                grid.EditingControl.Text = text;
                grid.EndEdit();
            }
            Assert.Equal(7.0, System.Convert.ToDouble(grid.Rows[0].Cells[8].Value));
            string saved = Path.Combine(Path.GetDirectoryName(ctl.ProjInfo.ProjFilePath), "saved.opm");
            ctl.ProjInfo.SaveToBinaryFile(saved, false);
            nmProjInfoCls.UnlockSource();
            nmOutTaskParamInfo y1 = nmProjInfoCls.LoadFromBinaryFile(saved).Tasks[0].OutParams.Item(0);
            Assert.Equal(nmOutTaskParamLimitType.MinMaxLimited, y1.LimitType);
            Assert.Equal(0.0, y1.LimitBottom);
            Assert.Equal(7.0, y1.LimitTop);
            Assert.Empty(boxes);
        });
    }

    // Project > Optimization tasks > Select task after Add task, with the task settings view shown (its tree holds
    // the added task Tbeam selected): T, chosen in the dialog, is the project's selected task, and the view's grids
    // show T's values.
    [Fact]
    public void SelectTaskKeepsTheChosenTask()
    {
        iosoRunTests.WithProject((ctl, boxes) =>
        {
            nmInTaskParamInfo x1 = ctl.ProjInfo.Tasks.SelectedTask.InParams.Item(0);
            x1.Type = nmInTaskParamType.Independent;
            x1.LimitTop = 42;
            iosoSettingsTests.OnDialog<nmTaskSetting.dlgTaskNew>(d =>
            {
                d.TaskName = "Tbeam";
                iosoSettingsTests.Field<Button>(d, "pbOk").PerformClick();
            });
            ctl.MainVerbEnabled(nmMainVerbs.TaskAdd);
            Assert.True(ctl.DoMainVerb(nmMainVerbs.TaskAdd));
            ctl.nmNvgPnlButtonPress(nmNvgState.TaskSettings);
            Application.DoEvents();
            Assert.Equal("Tbeam", ctl.ProjInfo.Tasks.SelectedTask.Name);
            var view = (nmTaskSetting.nmTaskSettingCtl)iosoSettingsTests.Field<nmDetail.nmDetailCtl>(ctl, "nmDetailCtl1").ControlByIndex(nmNvgState.TaskSettings);
            DataGridView grid = iosoSettingsTests.Field<nmTaskSetting.nmParameters>(view, "nmParameters").InputGrid;
            Assert.NotEqual("42", System.Convert.ToString(grid.Rows[0].Cells[8].Value));
            iosoSettingsTests.OnDialog<dlgTaskSelect>(d =>
            {
                d.TaskSelected = 0;
                iosoSettingsTests.Field<Button>(d, "pbOk").PerformClick();
            });
            Assert.True(ctl.DoMainVerb(nmMainVerbs.TaskSelect));
            Assert.Equal("T", ctl.ProjInfo.Tasks.SelectedTask.Name);
            // The view's grids now show T's bound (x1 up to 42), not Tbeam's that they were filled for.
            Assert.Equal("42", System.Convert.ToString(grid.Rows[0].Cells[8].Value));
        });
    }
}
