/*
 * Holds one plan-of-experiment point: input, response and synthetic value arrays plus a
 * calculation number. It supports binary write and read and a deep copy. In the stream the three
 * arrays' doubles follow one another with no lengths, and iCalcNum comes last as a 4-byte int. The
 * reader must therefore be given each column count. AdditionalOptData writes and reads these
 * points one after another and copies them through CreateCopy.
 */
using System;
using System.IO;
using nmShared;

namespace nmOptimizerLib
{
    [Serializable]
    public struct PlanExperimentPoint
    {
        public double[] arrAnalysisInputsVals;
        public double[] arrAnalysisResponsesVals;
        public double[] arrSyntheticsVals;
        public Int32 iCalcNum;
        
        public void WriteToStream(BinaryWriter bw)
        {
            if (arrAnalysisInputsVals != null)
            {
                var min = arrAnalysisInputsVals.GetLowerBound(0);
                var max = arrAnalysisInputsVals.GetUpperBound(0);
                for (int i = min; i <= max; i++)
                {
                    bw.Write((double)arrAnalysisInputsVals.GetValue(i));
                }
            }

            if (arrAnalysisResponsesVals != null)
            {
                var min = arrAnalysisResponsesVals.GetLowerBound(0);
                var max = arrAnalysisResponsesVals.GetUpperBound(0);
                for (int i = min; i <= max; i++)
                {
                    bw.Write((double)arrAnalysisResponsesVals.GetValue(i));
                }
            }
            if (arrSyntheticsVals != null)
            {
                var min = arrSyntheticsVals.GetLowerBound(0);
                var max = arrSyntheticsVals.GetUpperBound(0);
                for (int i = min; i <= max; i++)
                {
                    bw.Write((double)arrSyntheticsVals.GetValue(i));
                }
            }

            // Written after the arrays, so the reader reaches it only after consuming exactly as
            // many doubles as were written here.
            bw.Write(iCalcNum);
        }

        /// <summary>
        /// Counts of 0 or less skip allocation and leave that array as it was, which is null on a
        /// new struct. Example: counts 2, 3, 0 read 5 doubles and then one int, 44 bytes.
        /// </summary>
        public void ReadFromStream(BinaryReader br, int iAnalysisInputsCol, int iAnalysisResponsesCol, int iSyntheticsCol)
        {
            if (iAnalysisInputsCol > 0)
            {
                arrAnalysisInputsVals = new double[iAnalysisInputsCol];
                for (int i = 0; i < iAnalysisInputsCol; i++)
                {
                    arrAnalysisInputsVals.SetValue(br.ReadDouble(), i);
                }
            }
            if (iAnalysisResponsesCol > 0)
            {
                arrAnalysisResponsesVals = new double[iAnalysisResponsesCol];
                for (int i = 0; i < iAnalysisResponsesCol; i++)
                {
                    arrAnalysisResponsesVals.SetValue(br.ReadDouble(), i);
                }
            }
            if (iSyntheticsCol > 0)
            {
                arrSyntheticsVals = new double[iSyntheticsCol];
                for (int i = 0; i < iSyntheticsCol; i++)
                {
                    arrSyntheticsVals.SetValue(br.ReadDouble(), i);
                }
            }
            
            iCalcNum = br.ReadInt32();
        }

        /// <summary>
        /// Plain struct assignment would share the three arrays; here each is duplicated through
        /// nmArrayHelper.CreateCopy and iCalcNum is copied by value.
        /// </summary>
        public PlanExperimentPoint CreateCopy() 
        {
            var newpoint = new PlanExperimentPoint();
            newpoint.arrAnalysisInputsVals = nmArrayHelper.CreateCopy(this.arrAnalysisInputsVals);
            newpoint.arrAnalysisResponsesVals = nmArrayHelper.CreateCopy(this.arrAnalysisResponsesVals);
            newpoint.arrSyntheticsVals = nmArrayHelper.CreateCopy(this.arrSyntheticsVals);
            newpoint.iCalcNum = this.iCalcNum;
            return newpoint;
        }
    }
}
