using System;
using System.Net.Mime;
using System.Collections.Generic;
using System.Windows.Forms;
using nmThreadCore;
using nmProjInfo;
using System.Collections.Concurrent;
using System.Linq;
using nmOptimizerLib;
using nmMUISupport = nmMUI.nmMUISupport;
using Windows7.DesktopIntegration;
using nmWinControls;
using System.Diagnostics.Eventing.Reader;
using nmTextView;
using iosoLog;

namespace nmCore
{
    public partial class nmCoreCls
    {
        /// <summary>
        /// Delegate type definition for a static method (can be used simlarly as a delegate referencing a delegate object) invoking 
        /// functionality in another thread, using arguments (control executing the invoke, message, caption, message button type, message icon type)
        /// 
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="sMsg"></param>
        /// <param name="sCaption"></param>
        /// <param name="mbiButton"></param>
        /// <param name="mbiIcon"></param>
        /// <returns></returns>
        public delegate DialogResult MessageBoxSafeDelegate(Control ctrl, string sMsg, string sCaption, MessageBoxButtons mbiButton, MessageBoxIcon mbiIcon);
        

        /// <summary>
        /// Stores specified important variables of the <see cref="Core"/> data member/property to a binary file
        /// </summary>
        public partial class MainCacheInfo
        {
            /// <summary>
            /// Constructor accepting the <see cref="Core"/> data member/property object
            /// </summary>
            /// <param name="parent"><see cref="Core"/> object to extract the variables</param>
            public MainCacheInfo(nmCoreCls parent)
            {
                ModelInputProtocolMap = new ConcurrentDictionary<uint, ConcurrentDictionary<string, nmThreadCoreCls.iosoMatchingResultCalcPoint>>();
                ThreadCores = new List<nmThreadCoreCls.CacheInfo>();
                
                foreach (var v in parent.Cores)
                {
                    ThreadCores.Add(new nmThreadCoreCls.CacheInfo(v));
                }

                ModelsProcessesCurrent = nmThreadCoreCls.ModelsProcessesCurrent;

                ModelsNextConnections = nmThreadCoreCls.ModelsNextConnections;
            }

            /// <summary>
            /// Saves the contents of the <see cref="Core"/> data member/property cache to a binary file
            /// </summary>
            /// <param name="sFileName">Path of the file where the <see cref="Core"/> data member/property cache is going to be saved into</param>
            public void SaveToBinaryFile(string sFileName)
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new 
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                System.IO.Stream s = null;

                try
                {
                    if (System.IO.File.Exists(sFileName))
                        System.IO.File.Delete(sFileName);

                    s = System.IO.File.Create(sFileName);
                    formatter.Serialize(s, this);
                }
                catch (Exception ex)
                {
                    nmProjInfoCls.AddToLog("nmMoreCls.MainCacheInfo.SaveToBinaryFile", ex, true);
                    throw ex;
                }
                finally
                {
                    if (s != null)
                        s.Close();
                }
            }
            /// <summary>
            /// Loads the previously stored <see cref="Core"/> data member/property cache from a binary file
            /// </summary>
            /// <param name="sFileName">Path of the file where the <see cref="Core"/> data member/property cache was saved into</param>
            public static MainCacheInfo LoadFromBinaryFile(string sFileName)
            {
                System.IO.Stream s = null;

                try
                {
                    s = System.IO.File.OpenRead(sFileName);
                    s.Position = 0;

                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    formatter.Binder = new nmProjInfoCls.ProjFileBinder();
                    return (MainCacheInfo)(formatter.Deserialize(s));
                }
                catch (Exception ex)
                {
                    nmProjInfoCls.AddToLog("MainCacheInfo.LoadFromBinaryFile", ex, true);
                    throw ex;
                }
                finally
                {
                    if (s != null)
                        s.Close();
                }
            }
        }

        private sealed class OptimizerCallbacks
        {
            public OptDataIn optDataIn;
            public HashSet<int> independents;
            public nmCoreCls Owner;
            public nmTaskInfo task;
            public iosoEmbeddedOptimizer.Problem optimProblem;
            public List<int> criteriaIndexes;
            public List<object> criteria;

            internal iosoEmbeddedOptimizer.NeedComputationResult EvaluateCriteria(object sender, double[] inputValues)
            {
                AMDataIn[] inData = new AMDataIn[1];
                inData[0] = new AMDataIn();
                inData[0].arrAnInVal = new AMAnInVal[optDataIn.iInParamNum];
                for (int j = 0, k = -1; j < inData[0].arrAnInVal.Length; j++)
                {
                    inData[0].arrAnInVal[j].iID = j;
                    if (independents.Contains(j))
                        inData[0].arrAnInVal[j].dVal = inputValues[++k];
                }
                AMDataOut[] outData = Owner.StatusUpdate(inData);
                if (outData == null)
                {
                    Owner.RaiseOnLoadOptimizerOutFile(1, task.iEndedCalcCnt, 0);
                    Owner.StopEmbeddedOptimizer();
                    return null;
                }
                else
                {
                    var result = new iosoEmbeddedOptimizer.NeedComputationResult(optimProblem.Criteria.Length);
                    var outDatum = outData[0];
                    for (int j = 0; j < result.Outputs.Length; j += 1)
                    {
                        if (outDatum.iAMStatus == 1)
                        {
                            result.Outputs[j] = 
                                optimProblem.Criteria[j] == iosoEmbeddedOptimizer.CriteriaTypes.Minimize ? 
                                nmShared.nmMathHelper.ciOptimizerAbnormalPositive : 
                                nmShared.nmMathHelper.ciOptimizerAbnormalNegative;
                        }
                        else
                        {
                            var crtIndex = criteriaIndexes[j];
                            result.Outputs[j] = criteria[j] is COMNtwrkHlprLibLib.AnalysisResponseDef ?
                                outDatum.arrRespVals[crtIndex].dVal :
                                outDatum.arrSentVals[crtIndex].dVal;
                        }
                    }

                    ++task.iEndedCalcCnt;
                    ++task.iEndedIter;

                    Owner.RaiseOnLoadOptimizerOutFile(0, task.iEndedCalcCnt, 0);

                    if (task.iEndedIter >= task.ExecLimit.Iterations)
                        Owner.StopEmbeddedOptimizer();

                    return result;
                }
            }

            public OptimizerCallbacks()
            {
            }

            internal void OnOptimizationFinished(object sender, iosoEmbeddedOptimizer.Result result)
            {
                Owner.DoVerbBreakInternal(true);
                Owner.optimizer_OnOptFinished(Owner, nmOptimizer.StopContexts.Unknown);

                if ((result.Code < 0) || (result.OptimalPoints == null))
                {
                    Console.WriteLine("ERROR!");

                    return;
                }
            }
        }
        protected enum RvgrType : int
        {
            rtNone = 0,
            rtPartRemove = 1,
            rtRevize = 2
        };
        private enum iosoCalculateSyntheticParameterResult : int
        {
            Ok = 0,
            Abnormal,
            Terminated//execution ended
        }
    }

    /// <summary>
    /// Result of the status checkup before the verb "Break" is executed
    /// </summary>
    public enum iosoBreakResult : int
    {
        Yes, No, Cache,
        nmNoBreak = No, // The same value under the name that nmMain uses.
        nmNoVal = -1, nmSaveResultAndContinue = 3 // Cases that nmMain names: no answer yet, and a break that saves and goes on.
    }
}
