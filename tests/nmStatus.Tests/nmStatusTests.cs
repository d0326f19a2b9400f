using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmStatus;
using Xunit;

namespace Tests
{
    public class nmStatusTests
    {
        // A run of a model on an SSH connection sends a general line, its stdout and its stderr to the
        // status log: the log lists the three messages and saves them, one line each, to a text file.
        [Fact]
        public void RunMessagesAreShownInTheLogAndSavedToAFile()
        {
            Ui.Init();
            var proj = new nmProjInfoCls();
            var ssh = lornetroSSHCommandConnectionInfo.CreateDefault();
            proj.Connections[ssh.GetUniqID()] = ssh;
            var model = new nmModelInfo { ID = proj.IdNew(), Name = "M", connectionSettingsUID = ssh.GetUniqID() };
            proj.Models.Add(model);
            proj.Mode = nmProjectMode.NM;
            uint modelId = model.ID;

            string path = Path.Combine(Run.TempDir(), "run.sshlog");
            var form = new Form { Width = 900, Height = 400 };
            var log = new nmVisualLog { Dock = DockStyle.Fill };
            form.Controls.Add(log);
            ListView list = null;
            bool init = false;
            Ui.Show(form, () =>
            {
                init = log.InitLog(ref proj);
                var t = new DateTime(2026, 1, 2, 3, 4, 5);
                log.AddLogMessage(MessageCategory.Information, 1, modelId, t, JournalType.General, "model started");
                log.AddLogMessage(MessageCategory.Information, 1, modelId, t, JournalType.StdOut, "iteration 1 done");
                log.AddLogMessage(MessageCategory.Error, 1, modelId, t, JournalType.StdError, "disk is full");
                list = Ui.Find<ListView>(log, l => true);
                Ui.OnNextForm(form, dlg =>
                {
                    Ui.Find<ComboBox>(dlg, c => c.Text == "").Text = path;
                    Ui.Find<Button>(dlg, b => b.Text.Replace("&", "") == "Save").PerformClick();
                });
                Ui.Find<ToolStrip>(log, s => s.Items.ContainsKey("tsbSaveLog")).Items["tsbSaveLog"].PerformClick();
            });

            Assert.True(init);
            Assert.Equal(3, list.VirtualListSize);
            string[] lines = File.ReadAllLines(path);
            Assert.Equal(3, lines.Length);
            Assert.EndsWith("\tstdout\titeration 1 done", lines[1]);
            Assert.EndsWith("\tstderror\tdisk is full", lines[2]);
        }

        // A model ran 30 s after 100 s of earlier runs and stopped: the status XML reports a total of
        // 130 s for it, and the summary row's total is not raised by its own running counter.
        [Fact]
        public void StatusXmlTotalsCountAFinishedRunOnce()
        {
            Ui.Init();
            var panel = new SolvaTra.SolvaTra();
            panel.AddModel(5, "M", 3600, new nmModelInfo { CalculationFullTime = 100 });
            panel.UpdateModelStatus(5, nmModelModeStatus.mcmRunning);
            typeof(SolvaTra.SolvaTra).GetMethod("UpdateTimeValue", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(panel, new object[] { 30000 });
            panel.UpdateModelStatus(5, nmModelModeStatus.mcmShutdown);

            var totals = panel.GetPrcssStatusInXML().Elements().Select(e => (string)e.Attribute("timeSummaryRun")).ToArray();
            Assert.Equal(new[] { "00:00:00", "00:02:10" }, totals);
        }

        // A project without saved selective values, loaded into the selective panel while the selective
        // study has no protocol, loads without an error.
        [Fact]
        public void SelectivePanelLoadsAProjectWithoutSavedValues()
        {
            Ui.Init();
            string dir = Run.TempDir();
            nmProjInfoCls.Default.Load(Path.Combine(dir, "none.ini"), Path.Combine(dir, "none2.ini"));
            var ctl = new nmStatusCtl();
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            typeof(nmStatusCtl).GetField("m_ProjInfo", flags).SetValue(ctl, new nmProjInfoCls { StatusSelectiveValues = null });
            typeof(nmStatusCtl).GetMethod("LoadStatusSelectiveValues", flags).Invoke(ctl, null);
        }

        // After a connection test the button shows the cancel image for a failure and the green check for success.
        [Theory]
        [InlineData(nmProjInfoCls.ConnectionStatusTypes.Fail, "cancel_stop_exit_1583.png")]
        [InlineData(nmProjInfoCls.ConnectionStatusTypes.Ok, "Green check.png")]
        public void ConnectionTestButtonShowsTheResultImage(nmProjInfoCls.ConnectionStatusTypes status, string image)
        {
            Ui.Init();
            var panel = new SolvaTra.nmPrcssStatus();
            nmProjInfoCls.ConnectionStatus = status;
            try
            {
                typeof(SolvaTra.nmPrcssStatus).GetMethod("ReinitConnectionTestImage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(panel, null);
            }
            finally { nmProjInfoCls.ConnectionStatus = nmProjInfoCls.ConnectionStatusTypes.Untested; }
            Button button = Ui.Find<Button>(panel, b => b.Name == "pbConnectionsTest");
            Assert.Equal(image, button.ImageList.Images.Keys[button.ImageIndex]);
        }

        // A second parametric run starts in the Params view after a first run of two seconds: its
        // elapsed time starts again at zero, so one second later the panel shows one second.
        [Fact]
        public void NewParametricRunStartsTheElapsedTimeAtZero()
        {
            Ui.Init();
            var panel = new SolvaTra.nmPrcssStatus();
            panel.ProjInfoUpdate(new nmProjInfoCls());
            panel.SetGUIType(StatusShowUiType.Parametric);
            var tick = typeof(SolvaTra.nmPrcssStatus).GetMethod("timer_Tick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

            panel.SetTotalVal(new nmTaskExecuteInfo { Iterations = 5, IterationsDelta = 5 }, false);
            tick.Invoke(panel, new object[] { null, EventArgs.Empty });
            tick.Invoke(panel, new object[] { null, EventArgs.Empty });
            Assert.Equal(TimeSpan.FromSeconds(2), panel.GetCalcTime());

            panel.SetTotalVal(new nmTaskExecuteInfo { Iterations = 5, IterationsDelta = 5 }, false);
            tick.Invoke(panel, new object[] { null, EventArgs.Empty });
            Assert.Equal(TimeSpan.FromSeconds(1), panel.GetCalcTime());
        }

        // Iteration 3 of 10 in the Manual and the Task optimization views is reported to the progress
        // listeners as 3 of 10.
        [Theory]
        [InlineData(StatusShowUiType.OptimManual)]
        [InlineData(StatusShowUiType.OptimAuto)]
        public void OptimizationIterationsAreReportedAsProgress(StatusShowUiType uiType)
        {
            Ui.Init();
            var panel = new SolvaTra.nmPrcssStatus();
            panel.ProjInfoUpdate(new nmProjInfoCls());
            panel.SetGUIType(uiType);
            int[] progress = null;
            panel.OnCurProgressChanged += (min, max, cur) => progress = new[] { min, max, cur };

            panel.SetTotalVal(new nmTaskExecuteInfo { Iterations = 10, Days = 0, Minutes = 5 }, false);
            panel.SetCurVal(3, 0);

            Assert.Equal(new[] { 0, 10, 3 }, progress);
        }

        // A selective calculation ends with a point whose output is missing: the point is dropped,
        // the edited inputs stay pending and the current point is not moved to the dropped one.
        [Fact]
        public void FailedSelectivePointKeepsTheInputsPending()
        {
            Ui.Init();
            string dir = Run.TempDir();
            nmProjInfoCls.Default.Load(Path.Combine(dir, "none.ini"), Path.Combine(dir, "none2.ini"));
            var ctl = new nmStatusCtl();
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            var proj = new nmProjInfoCls { StatusSelectivePreCalc = true };
            proj.ParamStudioProtocol.Add(new nmProtocolPoint { InParams = new object[] { 1.0 }, OutParams = new object[] { 2.0, null } });
            var current = proj.CurrentPoint;
            typeof(nmStatusCtl).GetField("m_ProjInfo", flags).SetValue(ctl, proj);
            var mainStatus = typeof(nmStatusCtl).GetField("mainStatus", flags).GetValue(ctl);
            typeof(SolvaTra.nmPrcssStatus).GetField("m_enmStatusShowUiType", flags).SetValue(mainStatus, StatusShowUiType.Selective);

            ctl.DoAfterStopCalculate();

            Assert.Equal(0, proj.ParamStudioProtocol.Count);
            Assert.True(proj.StatusSelectivePreCalc);
            Assert.Same(current, proj.CurrentPoint);
        }
    }
}
