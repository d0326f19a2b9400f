/*
 * Stores a starting point for the optimizer: a type code plus input, response and synthetic value
 * arrays, with binary write and read. Type 0 is special on both sides. Only the type and the input
 * values are stored for it; its response and synthetic arrays are neither written nor read. No
 * lengths go to the stream, so the reader needs the column counts from the caller.
 */
using System.IO;

namespace nmOptimizerLib
{
    public partial struct InitialPoint
    {
        public int iInitialPointType;
        public double[] arrAnalysisInputsVals;
        public double[] arrAnalysisResponsesVals;
        public double[] arrSyntheticsVals;

        /// <summary>
        /// Keeps the given array references as they are, so later changes the caller makes to those
        /// arrays show through this point.
        /// </summary>
        public InitialPoint(int iInitialPointType, double[] arrAnalysisInputsVals, double[] arrAnalysisResponsesVals, double[] arrSyntheticsVals)
        {
            this.iInitialPointType = iInitialPointType;
            this.arrAnalysisInputsVals = arrAnalysisInputsVals;
            this.arrAnalysisResponsesVals = arrAnalysisResponsesVals;
            this.arrSyntheticsVals = arrSyntheticsVals;
        }

        public void WriteToStream(BinaryWriter bw)
        {                                               
            bw.Write(iInitialPointType);
            int min, max;
            if (null!= arrAnalysisInputsVals)
            {
                min = arrAnalysisInputsVals.GetLowerBound(0);
                max = arrAnalysisInputsVals.GetUpperBound(0);
                for (int i = min; i <= max; i++)
                {
                    bw.Write((double)arrAnalysisInputsVals.GetValue(i));
                }
            }
            // Must stay in step with the same check in ReadFromStream, or a type-0 point would
            // leave extra doubles that the next reader would take as its own.
            if (0 == iInitialPointType)
                return;

            if (null != arrAnalysisResponsesVals)
            {
                min = arrAnalysisResponsesVals.GetLowerBound(0);
                max = arrAnalysisResponsesVals.GetUpperBound(0);
                for (int i = min; i <= max; i++)
                {
                    bw.Write((double)arrAnalysisResponsesVals.GetValue(i));
                }
            }
            if (null != arrSyntheticsVals)
            {
                min = arrSyntheticsVals.GetLowerBound(0);
                max = arrSyntheticsVals.GetUpperBound(0);
                for (int i = min; i <= max; i++)
                {
                    bw.Write((double)arrSyntheticsVals.GetValue(i));
                }
            }
        }

        /// <summary>
        /// Example: type 0 with 3 inputs reads 4 + 24 = 28 bytes; type 1 with counts 3, 2, 1 reads
        /// 4 + 48 = 52 bytes.
        /// </summary>
        public void ReadFromStream(BinaryReader br, int iAnalysisInputsCol, int iAnalysisResponsesCol, int iSyntheticsCol)           
        {                                               
            iInitialPointType = br.ReadInt32();
            // A count of 0 or less skips allocation and leaves the array as it was, which is null
            // on a freshly created struct.
            if (iAnalysisInputsCol > 0)
            {
                arrAnalysisInputsVals = new double[iAnalysisInputsCol];
                for (int i = 0; i < iAnalysisInputsCol; i++)
                {
                    arrAnalysisInputsVals.SetValue(br.ReadDouble(), i);
                }
            }
            // Returning here leaves the response and synthetic arrays untouched for type 0,
            // whatever counts were passed.
            if (0 == iInitialPointType)
                return;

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
        }
    }
}
