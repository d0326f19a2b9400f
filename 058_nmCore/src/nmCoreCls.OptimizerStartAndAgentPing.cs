// Members of the calculation core: the crash codes of the core, the start of the embedded optimizer (whose
// callbacks are OptimizerCallbacks in nmCore.cs) and the dialog that pings the model agents before a run.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using COMNtwrkHlprLibLib;
using nmNetworkTools;
using nmOptimizerLib;
using nmProjInfo;
using nmShared;

namespace nmCore
{
    public partial class nmCoreCls
    {
        /// <summary>Codes of the abnormal points that the core itself marks.</summary>
        public enum AbnormalRetCodes
        {
            UserBreak = -7
        }

        /// <summary>
        /// Starts the in-process optimizer on the task: the independent inputs are its variables, the
        /// minimized and maximized responses and synthetics its criteria.
        /// </summary>
        private bool StartEmbeddedOptimizer(OptDataIn odi)
        {
            var cb = new OptimizerCallbacks
            {
                optDataIn = odi,
                independents = new HashSet<int>(),
                Owner = this,
                task = m_ProjInfo.Tasks.SelectedTask,
                criteriaIndexes = new List<int>(),
                criteria = new List<object>()
            };
            var lower = new List<double>();
            var upper = new List<double>();
            for (int i = 0; i < odi.iInParamNum; i++)
            {
                AnalysisInputDef aid = odi.arrAnalysisInputs[i];
                if (aid.iAnalysisInputType != 0) continue;
                cb.independents.Add(i);
                lower.Add(aid.dLower);
                upper.Add(aid.dUpper);
            }
            var types = new List<iosoEmbeddedOptimizer.CriteriaTypes>();
            for (int j = 0; j < odi.iOutParamNum; j++)
                if (AddCriterion(odi.arrAnalysisResponses[j].iAnalysisResponseType, types))
                {
                    cb.criteria.Add(odi.arrAnalysisResponses[j]);
                    cb.criteriaIndexes.Add(j);
                }
            for (int j = 0; j < odi.iSyntheticsNum; j++)
                if (AddCriterion(odi.arrSynthetics[j].iSyntheticType, types))
                {
                    cb.criteria.Add(odi.arrSynthetics[j]);
                    cb.criteriaIndexes.Add(j);
                }
            if (lower.Count == 0 || types.Count == 0)
                return false;

            var start = new double[lower.Count];
            for (int i = 0; i < start.Length; i++)
                start[i] = (lower[i] + upper[i]) / 2;
            cb.optimProblem = new iosoEmbeddedOptimizer.Problem
            {
                InputsCount = lower.Count,
                LBounds = lower.ToArray(),
                UBounds = upper.ToArray(),
                StartingPointInputs = start,
                Criteria = types.ToArray(),
                MaxIterations = odi.iMaxIterCount
            };
            _embeddedOptimizer = new iosoEmbeddedOptimizer();
            _embeddedOptimizer.NeedComputation += cb.EvaluateCriteria;
            _embeddedOptimizer.Finished += cb.OnOptimizationFinished;
            return _embeddedOptimizer.Start(cb.optimProblem);
        }

        // Optimization types as the task file codes them (GetOptOutType): odd 1..7 minimize, even 2..8 maximize.
        private static bool AddCriterion(int optType, List<iosoEmbeddedOptimizer.CriteriaTypes> types)
        {
            if (optType < 1 || optType > 8) return false;
            types.Add(optType % 2 == 1 ? iosoEmbeddedOptimizer.CriteriaTypes.Minimize : iosoEmbeddedOptimizer.CriteriaTypes.Maximize);
            return true;
        }
    }

    /// <summary>
    /// Pings the model agents of a run ("host:port" or a connection ID each) and closes with OK when all
    /// of them answer; Badhost then lists those that did not.
    /// </summary>
    public class dlgPingAgentLocator : Form
    {
        readonly Label _label = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
        List<string> _checklist;

        public List<string> Badhost { get; private set; }

        public dlgPingAgentLocator()
        {
            Text = "Ping";
            Width = 360;
            Height = 120;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(_label);
            Shown += (s, e) => new Thread(PingAll) { IsBackground = true }.Start();
        }

        public DialogResult ShowDialog(Control owner, List<string> checklist)
        {
            _checklist = checklist;
            Badhost = new List<string>();
            return owner == null ? ShowDialog() : ShowDialog(owner);
        }

        void PingAll()
        {
            var bad = new List<string>();
            foreach (string item in _checklist)
            {
                string host = item;
                int colon = item.LastIndexOf(':');
                if (colon > 0)
                    host = item.Substring(0, colon);
                else
                {
                    IConnectionInfo ci = lornetroConnectionInfoHelper.LoadConnection(item);
                    if (ci is lornetroTCPConnectionInfo) host = ((lornetroTCPConnectionInfo)ci).IP;
                }
                BeginInvoke((MethodInvoker)(() => _label.Text = host));
                if (udpRequestHelper.PingRequest(host).IsErrorPacket)
                    bad.Add(item);
            }
            BeginInvoke((MethodInvoker)(() =>
            {
                Badhost = bad;
                DialogResult = bad.Count == 0 ? DialogResult.OK : DialogResult.Cancel;
            }));
        }
    }
}
