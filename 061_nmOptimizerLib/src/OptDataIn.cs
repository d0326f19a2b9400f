/*
 * Describes an optimization task: input, response and synthetic definitions, time and iteration
 * limits, accuracies, initial points and progress counters. The three ReadFromStream overloads all
 * go through the four-argument one. It fills every field in stream order and then reads an
 * optional AdditionalOptData tail if bytes remain. WriteToStream emits only the part from
 * iExchangeType onward, not the definitions. It ends with either the node count or the progress
 * counters plus the extra parameter arrays. CanContinue decides whether a new task keeps the same
 * definitions as this one.
 */
using System;
using System.Collections.Generic;
using System.IO;

using COMNtwrkHlprLibLib;

namespace nmOptimizerLib
{
    public struct OptDataIn
    {
        /// <summary>
        /// Read from the stream; sets the length of arrAnalysisInputs and how many input values
        /// each initial point reads. It also sizes the default double parameter block (20 + 12 per
        /// input).
        /// </summary>
        public int iInParamNum;
        public AnalysisInputDef[] arrAnalysisInputs;
        public Dictionary<int, AnalysisInputDefExtended> dicInputExtendedAtributes;
        public string[] arrAnalysisInputNames;

        public int iOutParamNum;
        public AnalysisResponseDef[] arrAnalysisResponses;
        public string[] arrAnalysisResponseNames;

        public int iSyntheticsNum;
        public SyntheticDef[] arrSynthetics;

        public int iExchangeType;
        /// <summary>
        /// The time limit is kept as separate day, hour and minute fields, written and read as
        /// three ints in that order.
        /// </summary>
        public int iOptCalcMaxTimeDay;
        public int iOptCalcMaxTimeHours;
        public int iOptCalcMaxTimeMin;
        public int iMaxIterCount;
        //Точность целевой функции
        //не используется для дискретного случая
        public double dAccuracy;
        public double dAccuracyConstraintsObservation;

        public int iParetoOptPntCount;

        public int iInitialPointsCount;
        public InitialPoint[] arrInitialPoints;

        //только результат
        public int iPlanPointsCount;

        /// <summary>
        /// Progress counters, read back after iPlanPointsCount. iCalcNodeCount is never read by
        /// ReadFromStream; WriteToStream writes it either on its own or in slot 19 of the int
        /// parameters.
        /// </summary>
        public int iEndedCalcCnt;
        public int iEndedIter;
        public int iCalcNodeCount;

        /// <summary>
        /// Struct Equals compares array fields by reference, so the shortcut only fires when the
        /// arrays are shared. Otherwise counts, bounds, types and IDs must match element by
        /// element. Limits, accuracies and initial points are not compared, so a changed iteration
        /// limit still allows continuing. Example: input bounds [0, 10] versus [0, 12] returns
        /// false.
        /// </summary>
        public bool CanContinue(OptDataIn newTask)
        {
            if(this.Equals(newTask)) return true;

            if(this.iInParamNum != newTask.iInParamNum) return false;
            if (this.iOutParamNum != newTask.iOutParamNum) return false;
            if (this.iSyntheticsNum != newTask.iSyntheticsNum) return false;

            // Loops run over this task's array lengths but index newTask's arrays, so both need
            // arrays at least that long after the count check.
            for(int i = 0; i < this.arrAnalysisInputs.Length; i++) 
            {
                AnalysisInputDef anInDefThis = this.arrAnalysisInputs[i];
                AnalysisInputDef anInDefOther = newTask.arrAnalysisInputs[i];

                if (anInDefThis.dLower != anInDefOther.dLower) return false;
                if (anInDefThis.dUpper != anInDefOther.dUpper) return false;
                if (anInDefThis.iAnalysisInputType != anInDefOther.iAnalysisInputType) return false;
                if (anInDefThis.iID != anInDefOther.iID) return false;
            }

            for (int i = 0; i < this.arrAnalysisResponses.Length; i++)
            {
                AnalysisResponseDef anOutDefThis = this.arrAnalysisResponses[i];
                AnalysisResponseDef anOutDefOther = newTask.arrAnalysisResponses[i];

                if (anOutDefThis.dLower != anOutDefOther.dLower) return false;
                if (anOutDefThis.dUpper != anOutDefOther.dUpper) return false;
                if (anOutDefThis.iAnalysisResponseType != anOutDefOther.iAnalysisResponseType) return false;
                if (anOutDefThis.iID != anOutDefOther.iID) return false;
            }

            // Synthetics are compared only when the count is positive, so an empty or missing
            // synthetics array is not indexed.
            if (this.iSyntheticsNum > 0)
            {
                for (int i = 0; i < this.arrSynthetics.Length; i++)
                {
                    SyntheticDef aSynDefThis = this.arrSynthetics[i];
                    SyntheticDef aSynDefOther = newTask.arrSynthetics[i];

                    if (aSynDefThis.dLower != aSynDefOther.dLower) return false;
                    if (aSynDefThis.dUpper != aSynDefOther.dUpper) return false;
                    if (aSynDefThis.iSyntheticType != aSynDefOther.iSyntheticType) return false;
                    if (aSynDefThis.iID != aSynDefOther.iID) return false;
                }
            }

            return true;
        }

        /// <summary>
        /// bWriteAddCnt picks between the short tail (node count only) and the long tail.
        /// bWriteAddData further controls whether plan points from aodData are included.
        /// </summary>
        public void WriteToStream(BinaryWriter bw,
            bool bWriteAddCnt, bool bWriteAddData, AdditionalOptData aodData)
        {
            int iLow = 0;
            int iHigh = 0;

            bw.Write(this.iExchangeType);
            bw.Write(this.iOptCalcMaxTimeDay);
            bw.Write(this.iOptCalcMaxTimeHours);
            bw.Write(this.iOptCalcMaxTimeMin);
            bw.Write(this.iMaxIterCount);
            bw.Write(this.dAccuracy);
            bw.Write(this.dAccuracyConstraintsObservation);
            bw.Write(this.iParetoOptPntCount);

            bw.Write(this.iInitialPointsCount);
            // The count is always written, but points are written only when the array exists.
            if(this.arrInitialPoints != null)
            {                   
                iLow = this.arrInitialPoints.GetLowerBound(0);
                iHigh = this.arrInitialPoints.GetUpperBound(0);                   
                   
                for (int i = iLow; i <= iHigh; i++)
                {
                    ((InitialPoint)(this.arrInitialPoints.GetValue(i))).WriteToStream(bw);
                }
            }
                
            // In the short form aodData is not used at all and nothing follows the node count.
            if (!bWriteAddCnt)
            {
                bw.Write(iCalcNodeCount);
            }
            else 
            {
                // These three ints are in the same order that ReadFromStream reads at its end.
                bw.Write(iPlanPointsCount);

                bw.Write(this.iEndedCalcCnt);
                bw.Write(this.iEndedIter);

                //план экспериментов
                if (bWriteAddData && aodData.arrPlanExperimentPoints != null)
                {
                    // Plan points are written only when bWriteAddData is set and the array exists;
                    // each point writes itself.
                    iLow = aodData.arrPlanExperimentPoints.GetLowerBound(0);
                    iHigh = aodData.arrPlanExperimentPoints.GetUpperBound(0);

                    for (int i = iLow; i <= iHigh; i++)
                    {
                        ((PlanExperimentPoint)(aodData.arrPlanExperimentPoints.GetValue(i))).WriteToStream(bw);
                    }
                }

                //Дополнительные параметры int
                if (aodData.arriIntParam != null)
                {
                    // Slot 19 is overwritten with the node count before writing, so a supplied int
                    // array needs at least 20 elements or indexing throws.
                    aodData.arriIntParam[19] = this.iCalcNodeCount;
                    iLow = aodData.arriIntParam.GetLowerBound(0);
                    iHigh = aodData.arriIntParam.GetUpperBound(0);

                    for (int i = iLow; i <= iHigh; i++)
                    {
                        bw.Write((int)(aodData.arriIntParam.GetValue(i)));
                    }
                }
                else
                {
                    // Default block: 20 ints, all zero except slot 19. Example: iCalcNodeCount 4
                    // gives nineteen zeros then 4, which is 80 bytes.
                    aodData.arriIntParam = new int[20];
                    iLow = aodData.arriIntParam.GetLowerBound(0);
                    iHigh = aodData.arriIntParam.GetUpperBound(0);

                    for (int i = iLow; i <= iHigh; i++)
                    {
                        aodData.arriIntParam.SetValue(0, i);
                    }
                    aodData.arriIntParam[19] = this.iCalcNodeCount;

                    for (int i = iLow; i <= iHigh; i++)
                    {
                        bw.Write((int)(aodData.arriIntParam.GetValue(i)));
                    }
                }

                //Дополнительные параметры Double
                if (aodData.arrdRealParam != null)
                {
                    iLow = aodData.arrdRealParam.GetLowerBound(0);
                    iHigh = aodData.arrdRealParam.GetUpperBound(0);

                    for (int i = iLow; i <= iHigh; i++)
                    {
                        bw.Write((double)(aodData.arrdRealParam.GetValue(i)));
                    }
                }
                else
                {
                    // Default double block length depends on the input count. Example: 3 inputs
                    // gives 20 + 36 = 56 zeros, which is 448 bytes.
                    int iTot = 20 + 12 * this.iInParamNum;
                    aodData.arrdRealParam = new double[iTot];
                    iLow = aodData.arrdRealParam.GetLowerBound(0);
                    iHigh = aodData.arrdRealParam.GetUpperBound(0);

                    for (int i = iLow; i <= iHigh; i++)
                    {
                        aodData.arrdRealParam.SetValue(0.0, i);
                        bw.Write((double)(aodData.arrdRealParam.GetValue(i)));
                    }
                }
            }
        }

        /// <summary>
        /// Convenience overload that discards the AdditionalOptData tail and its presence flag.
        /// </summary>
        public string ReadFromStream(BinaryReader br,
            bool bReadOptProperties = false)
        {
            AdditionalOptData aod;
            bool aodExists;

            return ReadFromStream(br, bReadOptProperties, out aod, out aodExists);
        }

        /// <summary>
        /// Overload for streams with no leading string, which still returns the tail.
        /// </summary>
        public string ReadFromStream(BinaryReader br, out AdditionalOptData aod, 
            out bool aodExists)
        {
            return ReadFromStream(br, false, out aod, out aodExists);
        }

        /// <summary>
        /// Any exception is swallowed. Fields read before the failure keep their new values, later
        /// ones keep their old values, and the string read so far is returned. Callers cannot tell
        /// a truncated stream from a complete one except through aodExists.
        /// </summary>
        public string ReadFromStream(BinaryReader br,
            bool bReadOptProperties, out AdditionalOptData aod,
            out bool aodExists)
        {
            string str = "";

            // чтобы поддержать чтение потоков, которые были записаны ранее
            // без структуры AdditionalOptData
            aod = new AdditionalOptData();
            // Stays false unless bytes remain after the progress counters.
            aodExists = false;

            try
            {
                if (bReadOptProperties)
                {
                    str = br.ReadString();
                }
                // Each count sizes a new array before its elements are read. A negative count
                // throws there and ends the read silently through the catch.
                this.iInParamNum = br.ReadInt32();
                this.arrAnalysisInputs = new AnalysisInputDef[this.iInParamNum];
                for (int i = 0; i < this.iInParamNum; i++)
                {
                    this.arrAnalysisInputs[i].ReadFromStream(br);
                }

                this.iOutParamNum = br.ReadInt32();
                this.arrAnalysisResponses = new AnalysisResponseDef[this.iOutParamNum];
                for (int i = 0; i < this.iOutParamNum; i++)
                {
                    this.arrAnalysisResponses[i].ReadFromStream(br);
                }

                this.iSyntheticsNum = br.ReadInt32();
                this.arrSynthetics = new SyntheticDef[this.iSyntheticsNum];
                for (int i = 0; i < this.iSyntheticsNum; i++)
                {
                    this.arrSynthetics[i].ReadFromStream(br);
                }

                this.iExchangeType = br.ReadInt32();
                this.iOptCalcMaxTimeDay = br.ReadInt32();
                this.iOptCalcMaxTimeHours = br.ReadInt32();
                this.iOptCalcMaxTimeMin = br.ReadInt32();
                this.iMaxIterCount = br.ReadInt32();
                this.dAccuracy = br.ReadDouble();
                this.dAccuracyConstraintsObservation = br.ReadDouble();
                this.iParetoOptPntCount = br.ReadInt32();

                this.iInitialPointsCount = br.ReadInt32();
                // Initial points need the three counts, so the definitions must be read before
                // them.
                this.arrInitialPoints = new InitialPoint[this.iInitialPointsCount];
                for (int i = 0; i < this.iInitialPointsCount; i++)
                {
                    arrInitialPoints[i].ReadFromStream(
                        br, this.iInParamNum, this.iOutParamNum,
                        this.iSyntheticsNum);                            
                }
                
                // Read even though WriteToStream's short form writes iCalcNodeCount at this
                // position.
                this.iPlanPointsCount = br.ReadInt32();

                this.iEndedCalcCnt = br.ReadInt32();
                this.iEndedIter = br.ReadInt32();

                // Length and Position need a seekable stream. A non-seekable one throws
                // NotSupportedException here, which is swallowed, and aodExists stays false.
                if (br.BaseStream.Length > br.BaseStream.Position)
                {
                    // последующая информация может содержаться в потоке,
                    // но ее может и неть
                    aodExists = true;
                    // The tail reader gets the plan point count and the three definition counts to
                    // know how much to read.
                    aod.ReadFromStream(br, iPlanPointsCount,
                        this.iInParamNum, this.iOutParamNum,
                        this.iSyntheticsNum);
                }
            }
            catch (Exception)
            {

            }

            // Empty unless bReadOptProperties was set and the string was read.
            return str; 
        }
    }
}
