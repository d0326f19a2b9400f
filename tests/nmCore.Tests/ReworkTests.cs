using System.IO;
using System.Linq;
using System.Reflection;
using nmCore;
using nmOptimizerLib;
using nmProjInfo;
using nmSharedConst;
using Xunit;

namespace nmCoreTests
{
    public class ReworkTests
    {
        // The language module is found as DispatcherTests sets it up.
        static ReworkTests() { System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(DispatcherTests).TypeHandle); }

        class ReworkCore : nmCoreCls
        {
            public nmRevogr Revogr { get { return m_Revogr; } }
        }

        // The rework of a task of 151 outputs (one minimised) returns a protocol point, with its one output column, and a
        // point that no protocol point equals: the first gets back all its outputs, the second, whose outputs are unknown,
        // is left out of the protocol.
        [Fact]
        public void ReworkOfManyOutputsLeavesOutAPointNotInTheProtocol()
        {
            string dir = Tests.Run.TempDir();
            nmProjInfoCls.Default.Load(Path.Combine(dir, "none.ini"), Path.Combine(dir, "none2.ini"));
            var proj = new nmProjInfoCls();
            nmProjInfoCls.ActiveProject = proj;
            nmModelInfo m = proj.Models.AddNew();
            m.ID = proj.IdNew(); m.Name = "Beam"; m.LocalPath = "beam.exe";
            var fin = new nmDataFileInfo { ID = proj.IdNew(), Name = "in", LocalPath = Path.Combine(dir, "in.dat") };
            var fout = new nmDataFileInfo { ID = proj.IdNew(), Name = "out", LocalPath = Path.Combine(dir, "out.dat") };
            fin.Params.Add(new nmFileParamInfo { ID = proj.IdNew(), Name = "x", Type = nmFileParamType.In });
            for (int i = 1; i <= 151; i++) fout.Params.Add(new nmFileParamInfo { ID = proj.IdNew(), Name = "y" + i, Type = nmFileParamType.Out, FieldNumber = i - 1 });
            m.InFiles.Add(fin);
            m.OutFiles.Add(fout);
            var task = new nmTaskInfo { ID = proj.IdNew(), Name = "T" };
            task.InParams.Add(new nmInTaskParamInfo { RefID = fin.Params[0].ID, StringID = "x" });
            foreach (nmFileParamInfo p in fout.Params) task.OutParams.Add(new nmOutTaskParamInfo { RefID = p.ID, StringID = p.Name });
            task.OutParams.Item(0).Type = nmOutTaskParamType.Minimized;
            task.CalcProtocol.Add(new nmCalcProtocolPoint
            {
                CallIndex = 1,
                TaskRefID = task.ID,
                IterationIndex = 1,
                Protocol = new nmProtocolPoint { InParams = new object[] { 1.0 }, OutParams = Enumerable.Range(1, 151).Select(i => (object)(double)i).ToArray() }
            });
            proj.Tasks.Add(task);
            proj.Tasks.Selected = 0;
            proj.Tasks.PreReworkModeTaskCopy = task.CreateCopy(true);

            var core = new ReworkCore { ProjInfo = proj };
            // The task file of the rework holds one input, one output column and no synthetics; its result file two points.
            typeof(nmRevogr).GetField("m_cashedOptData", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(core.Revogr, new OptDataIn { iInParamNum = 1, iOutParamNum = 1, iSyntheticsNum = 0 });
            var odo = new OptDataOut
            {
                iCalculatedPointsNum = 2,
                arrCalculatedPoints = new[]
                {
                    new CalculatedPoint { iIterNum = 1, iCalcNum = 1, arrAnalysisInputsVals = new[] { 1.0 }, arrAnalysisResponsesVals = new[] { 1.0 }, arrSyntheticsVals = new double[0] },
                    new CalculatedPoint { iIterNum = 1, iCalcNum = 2, arrAnalysisInputsVals = new[] { 2.0 }, arrAnalysisResponsesVals = new[] { 5.0 }, arrSyntheticsVals = new double[0] },
                },
            };
            string work = (string)typeof(nmRevogr).GetField("m_sWorkingDirectory", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(core.Revogr);
            using (var bw = new BinaryWriter(File.Create(Path.Combine(work, nmRevogr.m_csOptRezTaskFileName))))
                odo.WriteToStream(bw);

            typeof(nmCoreCls).GetMethod("OnRevogrRezFileAvailable", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(core, new object[] { core.Revogr, false, nmOptimizerLibErrCodes.enOk, "" });

            Assert.Equal(1, task.CalcProtocol.Count);
            Assert.Equal(1.0, task.CalcProtocol[0].Protocol.InParams[0]);
            Assert.Equal(151, task.CalcProtocol[0].Protocol.OutParams.Length);
            Assert.Equal(151.0, task.CalcProtocol[0].Protocol.OutParams[150]);
        }
    }
}
