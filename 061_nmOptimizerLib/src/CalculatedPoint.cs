/*
 * Records one calculated point: iteration and calculation numbers, a response time split into six
 * integer fields, and arrays of input, response and synthetic values. WriteToStream writes the
 * eight ints and then each array's doubles, with no length prefix. ReadFromStream reads them back
 * in the same order. It takes the three array lengths from the caller, and these must equal the
 * lengths that were written.
 */
using System.IO;

namespace nmOptimizerLib
{
    public struct CalculatedPoint
    {
        public int iIterNum;
        public int iCalcNum;
        public int iTimeResponseDay;
        public int iTimeResponseMonth;
        public int iTimeResponseYear;
        public int iTimeResponseHours;
        public int iTimeResponseMin;
        public int iTimeResponseSec;

        /// <summary>
        /// Lengths are not stored with the data; the reader's column counts decide how many doubles
        /// go into each array.
        /// </summary>
        public double[] arrAnalysisInputsVals;
        public double[] arrAnalysisResponsesVals;
        public double[] arrSyntheticsVals;

        public void WriteToStream(BinaryWriter bw)
        {
             bw.Write(iIterNum);
             bw.Write(iCalcNum);
             bw.Write(iTimeResponseDay);
             bw.Write(iTimeResponseMonth);
             bw.Write(iTimeResponseYear);
             bw.Write(iTimeResponseHours);
             bw.Write(iTimeResponseMin);
             bw.Write(iTimeResponseSec);
            
             // A null array writes zero doubles, so the matching count passed to ReadFromStream
             // must be 0 for the fields after it to line up.
             if (null != arrAnalysisInputsVals)
             {
                // For a double[] the lower bound is 0, so this loop covers indexes 0 to Length −
                // 1.
                var min = arrAnalysisInputsVals.GetLowerBound(0);
                var max = arrAnalysisInputsVals.GetUpperBound(0);
                for (int i = min; i <= max; i++)
                {
                    bw.Write((double)arrAnalysisInputsVals.GetValue(i));
                }
             }
             if (null != arrAnalysisResponsesVals)
             {
                 var min = arrAnalysisResponsesVals.GetLowerBound(0);
                 var max = arrAnalysisResponsesVals.GetUpperBound(0);
                 for (int i = min; i <= max; i++)
                 {
                     bw.Write((double)arrAnalysisResponsesVals.GetValue(i));
                 }
             }
             if (null != arrSyntheticsVals)
             {
                 var min = arrSyntheticsVals.GetLowerBound(0);
                 var max = arrSyntheticsVals.GetUpperBound(0);
                 for (int i = min; i <= max; i++)
                 {
                     bw.Write((double)arrSyntheticsVals.GetValue(i));
                 }
             }
        }

        /// <summary>
        /// This reader always allocates all three arrays, so a count of 0 gives an empty array, not
        /// null. Example: counts 2, 1, 0 read 8 ints then 3 doubles, 32 + 24 = 56 bytes.
        /// </summary>
        public void ReadFromStream(BinaryReader br, int iAnalysisInputsCol, int iAnalysisResponsesCol, int iSyntheticsCol)
        {
            iIterNum = br.ReadInt32();
            iCalcNum = br.ReadInt32();
            iTimeResponseDay = br.ReadInt32();
            iTimeResponseMonth = br.ReadInt32();
            iTimeResponseYear = br.ReadInt32();
            iTimeResponseHours = br.ReadInt32();
            iTimeResponseMin = br.ReadInt32();
            iTimeResponseSec = br.ReadInt32();


            arrAnalysisInputsVals = new double[iAnalysisInputsCol];
            for (int i = 0; i < iAnalysisInputsCol; i++)
            {
                arrAnalysisInputsVals.SetValue(br.ReadDouble(), i);
            }
            arrAnalysisResponsesVals = new double[iAnalysisResponsesCol];
            for (int i = 0; i < iAnalysisResponsesCol; i++)
            {
                arrAnalysisResponsesVals.SetValue(br.ReadDouble(), i);
            }
            arrSyntheticsVals = new double[iSyntheticsCol];
            for (int i = 0; i < iSyntheticsCol; i++)
            {
                arrSyntheticsVals.SetValue(br.ReadDouble(), i);
            }
        }
    }
}
