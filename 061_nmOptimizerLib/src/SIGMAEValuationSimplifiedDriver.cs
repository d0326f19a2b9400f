/*
 * Adapts a SIGMA-E evaluation setup into the plain lists an optimizer works with. It reads the
 * inherited _odiData and sorts analysis inputs, responses and synthetics into independent
 * variables, objectives and constraints. EvaluatePoint turns a flat vector of variable values back
 * into an AMDataIn, runs the base evaluation, and splits the returned values into objective and
 * constraint vectors. Every list is built in the same order, analysis responses first and then
 * synthetics, so positions line up across the calls.
 */
using COMNtwrkHlprLibLib;
using nmSharedConst;
using System;
using System.Collections.Generic;

namespace nmOptimizerLib
{
    /// <summary>
    /// Adds no state of its own; every property and the evaluation read _odiData from
    /// SIGMAEvaluationDriver.
    /// </summary>
    public class SIGMAEValuationSimplifiedDriver : SIGMAEvaluationDriver 
    {
        /// <summary>
        /// Each get builds a new list, so callers can modify it without affecting the driver.
        /// </summary>
        public List<InputDef> IndependentInputVariables
        {
            get
            {
                List<InputDef> inputVars = new List<InputDef>();
                for (int i = 0; i < _odiData.iInParamNum; i++)
                {
                    AnalysisInputDef def = _odiData.arrAnalysisInputs[i];
                    // Constant inputs keep their configured value and are not exposed. The list
                    // order is the order EvaluatePoint expects in its independetInParams argument.
                    if (def.iAnalysisInputType != (int)AnalysisInputType.aitConstant)
                    {
                        inputVars.Add(def.AsIntegrationInputDef());
                    }
                }

                return inputVars;
            }
        }

        /// <summary>
        /// Responses come first, then synthetics. A definition of a type not named in either group
        /// adds no objective. For example, two responses of types Min and Max followed by one
        /// synthetic of type Alm give three objectives: min, max, min.
        /// </summary>
        public List<ObjectiveDef> Objectives
        {
            get
            {
                List<ObjectiveDef> outParams = new List<ObjectiveDef>();
                for (int i = 0; i < _odiData.iOutParamNum; i++)
                {
                    AnalysisResponseDef def = _odiData.arrAnalysisResponses[i];
                    // Aby, Rbx and Abm are also tested by Constraints or EvaluatePoint. An Aby or
                    // Rbx response therefore yields both a minimised objective and a constraint
                    // built from the same value.
                    if (def.iAnalysisResponseType == (int)ResponseSigmaEType.resptMin
                        || def.iAnalysisResponseType == (int)ResponseSigmaEType.resptAby
                        || def.iAnalysisResponseType == (int)ResponseSigmaEType.resptRbx
                        || def.iAnalysisResponseType == (int)ResponseSigmaEType.resptAbm)
                    {
                        ObjectiveDef objective = new ObjectiveDef();
                        objective.type = OptType.otMin;
                        // The objective weight is the definition's importance value. The objective
                        // keeps the definition's own ID.
                        objective.dWeght = def.dImportance;
                        objective.iID = def.iID;
                        outParams.Add(objective);
                    }

                    // The two groups share no type, so a definition adds at most one objective.
                    if (def.iAnalysisResponseType == (int)ResponseSigmaEType.resptMax
                        || def.iAnalysisResponseType == (int)ResponseSigmaEType.resptAay
                        || def.iAnalysisResponseType == (int)ResponseSigmaEType.resptRax
                        || def.iAnalysisResponseType == (int)ResponseSigmaEType.resptAam)
                    {
                        ObjectiveDef objective = new ObjectiveDef();
                        objective.type = OptType.otMax;
                        objective.dWeght = def.dImportance;
                        objective.iID = def.iID;
                        outParams.Add(objective);
                    }
                }
                // Synthetics follow the same minimise/maximise split, using their own enumeration.
                for (int i = 0; i < _odiData.iSyntheticsNum; i++)
                {
                    SyntheticDef def = _odiData.arrSynthetics[i];
                    if ((def.iSyntheticType == (int)SyntheticSigmaEType.sentMin) 
                        || def.iSyntheticType == (int)SyntheticSigmaEType.sentAlb 
                        || def.iSyntheticType == (int)SyntheticSigmaEType.sentRlx
                        || def.iSyntheticType == (int)SyntheticSigmaEType.sentAlm)
                    {
                        ObjectiveDef objective = new ObjectiveDef();
                        objective.type = OptType.otMin;
                        objective.dWeght = def.dImportance;
                        objective.iID = def.iID;
                        outParams.Add(objective);
                    }

                    if ((def.iSyntheticType == (int)SyntheticSigmaEType.sentMax 
                        || def.iSyntheticType == (int)SyntheticSigmaEType.sentAly 
                        || def.iSyntheticType == (int)SyntheticSigmaEType.sentRux
                        || def.iSyntheticType == (int)SyntheticSigmaEType.sentAum))
                    {
                        ObjectiveDef objective = new ObjectiveDef();
                        objective.type = OptType.otMax;
                        objective.dWeght = def.dImportance;
                        objective.iID = def.iID;
                        outParams.Add(objective);
                    }
                }

                return outParams;
            }
        }
        /// <summary>
        /// Each constraint carries only bounds and a generated ID. The value to test against comes
        /// from EvaluatePoint's constraintsOutParams, in the same order.
        /// </summary>
        public List<ConstraintsDef> Constraints
        {
            get
            {
                List<ConstraintsDef> constraints = new List<ConstraintsDef>();
                // iC counts every response and synthetic, including those that add no constraint.
                // Response i therefore gets ID 7001 + i, and synthetic j gets 7001 + iOutParamNum
                // + j. For example, with 3 responses, the first synthetic is 7004.
                int iC = 1;
                // iC is incremented in the loop header, so it advances even when no branch
                // matches.
                for (int i = 0; i < _odiData.iOutParamNum; i++, iC++)
                {
                    AnalysisResponseDef def = _odiData.arrAnalysisResponses[i];
                    if (def.iAnalysisResponseType == (int)ResponseSigmaEType.resptAby
                        || def.iAnalysisResponseType == (int)ResponseSigmaEType.resptAay
                        || def.iAnalysisResponseType == (int)ResponseSigmaEType.resptExG)
                    {
                        ConstraintsDef cons = new ConstraintsDef();
                        cons.dLower = def.dLower;
                        // A lower bound only; double.MaxValue leaves the upper side open.
                        cons.dUpper = double.MaxValue;
                        cons.iID = 7000 + iC;
                        constraints.Add(cons);
                    }

                    if (def.iAnalysisResponseType == (int)ResponseSigmaEType.resptRbx
                        || def.iAnalysisResponseType == (int)ResponseSigmaEType.resptRax
                        || def.iAnalysisResponseType == (int)ResponseSigmaEType.resptExL)
                    {
                        ConstraintsDef cons = new ConstraintsDef();
                        // An upper bound only; double.MinValue leaves the lower side open.
                        cons.dLower = double.MinValue;
                        cons.dUpper = def.dUpper;
                        cons.iID = 7000 + iC;
                        constraints.Add(cons);
                    }

                    // ExB keeps both configured bounds.
                    if (def.iAnalysisResponseType == (int)ResponseSigmaEType.resptExB)
                    {
                        ConstraintsDef cons = new ConstraintsDef();
                        cons.dLower = def.dLower;
                        cons.dUpper = def.dUpper;
                        cons.iID = 7000 + iC;
                        constraints.Add(cons);
                    }
                }

                // iC is not reset here, so synthetic IDs continue after the last response ID.
                for (int i = 0; i < _odiData.iSyntheticsNum; i++, iC++)
                {
                    SyntheticDef def = _odiData.arrSynthetics[i];
                    if ((def.iSyntheticType == (int)SyntheticSigmaEType.sentAlb)
                        || def.iSyntheticType == (int)SyntheticSigmaEType.sentAly
                        || def.iSyntheticType == (int)SyntheticSigmaEType.sentExG)
                    {
                        ConstraintsDef cons = new ConstraintsDef();
                        cons.dLower = def.dLower;
                        cons.dUpper = double.MaxValue;
                        cons.iID = 7000 + iC;
                        constraints.Add(cons);
                    }

                    if ((def.iSyntheticType == (int)SyntheticSigmaEType.sentRlx)
                        || def.iSyntheticType == (int)SyntheticSigmaEType.sentRux
                        || def.iSyntheticType == (int)SyntheticSigmaEType.sentExL)
                    {
                        ConstraintsDef cons = new ConstraintsDef();
                        cons.dLower = double.MinValue;
                        cons.dUpper = def.dUpper;
                        cons.iID = 7000 + iC;
                        constraints.Add(cons);
                    }

                    if (def.iSyntheticType == (int)SyntheticSigmaEType.sentExB)
                    {
                        ConstraintsDef cons = new ConstraintsDef();
                        cons.dLower = def.dLower;
                        cons.dUpper = def.dUpper;
                        cons.iID = 7000 + iC;
                        constraints.Add(cons);
                    }
                }

                return constraints;
            }
        }
        /// <summary>
        /// Returns the configured iteration limit unchanged.
        /// </summary>
        public int MaxIteration
        {
            get
            {
                return _odiData.iMaxIterCount;
            }
        }
        /// <summary>
        /// Returns the configured count of Pareto-optimal points unchanged.
        /// </summary>
        public int MaxParetoCount
        { 
            get
            {
                return _odiData.iParetoOptPntCount;
            }
        }


        /// <summary>
        /// Returns false, with both lists empty, if checkContinue reports a stop after evaluation
        /// or an exception is thrown. Otherwise it returns the base evaluation's result.
        /// </summary>
        public bool EvaluatePoint(List<double> independetInParams, out List<double> objectiveOutParams,
            out List<double> constraintsOutParams, Func<bool> checkContinue = null)
        {
            try
            {
                AMDataIn dataIn = new AMDataIn();
                // The array has one slot for every analysis input, constants included, so the
                // index i matches the input definitions.
                dataIn.arrAnInVal = new AMAnInVal[_odiData.iInParamNum];
                int argIdx = 0;
                for (int i = 0; i < _odiData.iInParamNum; i++)
                {
                    AnalysisInputDef def = _odiData.arrAnalysisInputs[i];
                    // Only the ID is set for a constant, and no element of independetInParams is
                    // consumed.
                    if (def.iAnalysisInputType == (int)AnalysisInputType.aitConstant)
                    {
                        dataIn.arrAnInVal[i].iID = def.iID;
                        continue;
                    }
                    // argIdx advances only for non-constant inputs. The caller's list must
                    // therefore hold at least as many values as IndependentInputVariables has, in
                    // the same order.
                    dataIn.arrAnInVal[i].dVal = independetInParams[argIdx];
                    dataIn.arrAnInVal[i].iID = def.iID;
                    argIdx++;
                }
                AMDataOut dataOut;
                // Runs the base class overload on the filled input structure and passes the
                // cancellation callback through.
                bool res = EvaluatePoint(dataIn, out dataOut, checkContinue);
                // checkContinue is asked again after evaluation, so a stop requested during the
                // run discards the results.
                if (checkContinue == null || checkContinue())
                {
                    objectiveOutParams = new List<double>();
                    constraintsOutParams = new List<double>();
                    // On an evaluation failure, both lists are returned empty, but res is still
                    // returned.
                    if (dataOut.iAMStatus != (int)AnalysisExitCode.aecEvalFail)
                    {
                        for (int i = 0; i < _odiData.iOutParamNum; i++)
                        {
                            AnalysisResponseDef def = _odiData.arrAnalysisResponses[i];
                            // Value extraction works by excluding types rather than matching the
                            // lists in Objectives. Exclusion-type responses and vMxL are left out
                            // of the objective vector.
                            if (def.iAnalysisResponseType != (int)ResponseSigmaEType.resptvMxL
                                && def.iAnalysisResponseType != (int)ResponseSigmaEType.resptExG
                                && def.iAnalysisResponseType != (int)ResponseSigmaEType.resptExL
                                && def.iAnalysisResponseType != (int)ResponseSigmaEType.resptExB)
                            {
                                objectiveOutParams.Add(dataOut.arrRespVals[i].dVal);
                            }
                        }
                        // Synthetic values follow the response values, as in Objectives. Dummy and
                        // exclusion-type synthetics are skipped.
                        for (int i = 0; i < _odiData.iSyntheticsNum; i++)
                        {
                            SyntheticDef def = _odiData.arrSynthetics[i];
                            if (def.iSyntheticType != (int)SyntheticSigmaEType.sentDummy
                                && def.iSyntheticType != (int)SyntheticSigmaEType.sentExG
                                && def.iSyntheticType != (int)SyntheticSigmaEType.sentExL
                                && def.iSyntheticType != (int)SyntheticSigmaEType.sentExB)
                            {
                                objectiveOutParams.Add(dataOut.arrSentVals[i].dVal);
                            }
                        }

                        // Pure minimise/maximise types (Min, Max, Abm, Aam) and vMxL are left out.
                        // Types such as Aby or Rax therefore also appear here, alongside their
                        // objective value.
                        for (int i = 0; i < _odiData.iOutParamNum; i++)
                        {
                            AnalysisResponseDef def = _odiData.arrAnalysisResponses[i];
                            if (def.iAnalysisResponseType != (int)ResponseSigmaEType.resptMin
                                && def.iAnalysisResponseType != (int)ResponseSigmaEType.resptMax
                                && def.iAnalysisResponseType != (int)ResponseSigmaEType.resptvMxL
                                && def.iAnalysisResponseType != (int)ResponseSigmaEType.resptAbm
                                && def.iAnalysisResponseType != (int)ResponseSigmaEType.resptAam)
                            {
                                constraintsOutParams.Add(dataOut.arrRespVals[i].dVal);
                            }
                        }
                        // Synthetic constraint values follow the response constraint values,
                        // matching the ID order built in Constraints.
                        for (int i = 0; i < _odiData.iSyntheticsNum; i++)
                        {
                            SyntheticDef def = _odiData.arrSynthetics[i];
                            if (def.iSyntheticType != (int)SyntheticSigmaEType.sentMin
                                && def.iSyntheticType != (int)SyntheticSigmaEType.sentMax
                                && def.iSyntheticType != (int)SyntheticSigmaEType.sentDummy
                                && def.iSyntheticType != (int)SyntheticSigmaEType.sentAlm
                                && def.iSyntheticType != (int)SyntheticSigmaEType.sentAum)
                            {
                                constraintsOutParams.Add(dataOut.arrSentVals[i].dVal);
                            }
                        }
                    }
                    // Reached only when the run was not stopped. The out lists are already
                    // assigned on this path.
                    return res;
                }
            }
            catch(Exception ex)
            {
                // The exception is logged and not rethrown. Control falls through to the
                // empty-result return below.
                nmShared.SharedLog.AddToLog("SIGMAEValuationSimplifiedDriver.EvaluatePoint", ex, true);
            }
            // The stop and exception paths both end here, so both out parameters are assigned with
            // empty lists.
            objectiveOutParams = new List<double>();
            constraintsOutParams = new List<double>();
            return false;
        }
    }
}
