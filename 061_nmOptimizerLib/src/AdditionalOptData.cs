/*
 * Holds extra optimizer data: plan experiment points plus integer and real parameter arrays. The
 * struct can be deep-copied or moved through a binary stream. WriteToStream writes the points,
 * then every int, then every double, with no counts or lengths. ReadFromStream therefore needs the
 * point count and the column counts from the caller to rebuild the same layout. It always reads 20
 * ints and 20 + 12 × iInParamNum doubles, so whatever was written must match those sizes.
 */
using System;
using System.IO;
using nmShared;

namespace nmOptimizerLib
{
    [Serializable]
    public struct AdditionalOptData
    {
        public PlanExperimentPoint[] arrPlanExperimentPoints;
        public int[] arriIntParam;  //20 params
        public double[] arrdRealParam;


        /// <summary>
        /// Each plan point is copied through its own CreateCopy rather than by struct assignment,
        /// which would share the point's inner arrays. A null point array stays null in the copy.
        /// </summary>
        public AdditionalOptData CreateCopy()
        {
            var ret = new AdditionalOptData();

            ret.arrdRealParam = nmArrayHelper.CreateCopy(this.arrdRealParam);
            ret.arriIntParam = nmArrayHelper.CreateCopy(this.arriIntParam);

            if (this.arrPlanExperimentPoints != null)
            {
                int n = this.arrPlanExperimentPoints.Length;
                ret.arrPlanExperimentPoints = new PlanExperimentPoint[n];
                for (int i = 0; i < n; i++)
                {
                    ret.arrPlanExperimentPoints[i] = this.arrPlanExperimentPoints[i].CreateCopy();
                }
            }

            return ret;
        }

        public void WriteToStream(BinaryWriter bw)
        {
            if (arrPlanExperimentPoints != null)
            {
                for (int i = 0; i < arrPlanExperimentPoints.Length; i++)
                {
                    var p = arrPlanExperimentPoints[i];
                    p.WriteToStream(bw);
                }
            }

            if (arriIntParam != null)
            {
                for (int i = 0; i < arriIntParam.Length; i++)
                {
                    bw.Write(arriIntParam[i]);
                }
            }

            if (arrdRealParam != null)
            {
                for (int i = 0; i < arrdRealParam.Length; i++)
                {
                    bw.Write(arrdRealParam[i]);
                }
            }
        }

        /// <summary>
        /// Returns this struct by value, so the caller's variable and the returned copy refer to
        /// the same arrays. Example: iInParamNum = 3 reads 20 ints and then 20 + 36 = 56 doubles.
        /// If iPlanPointsCount is 0 or less, arrPlanExperimentPoints keeps whatever it held before.
        /// </summary>
        public AdditionalOptData ReadFromStream(BinaryReader br, int iPlanPointsCount, int iInParamNum, int iOutParamNum, int iSyntheticsNum)
        {
            if (iPlanPointsCount > 0)
            {
                arrPlanExperimentPoints = new PlanExperimentPoint[iPlanPointsCount];
                for (int i = 0; i < iPlanPointsCount; i++)
                {
                    PlanExperimentPoint p = new PlanExperimentPoint();
                    p.ReadFromStream(br, iInParamNum, iOutParamNum, iSyntheticsNum);
                    arrPlanExperimentPoints.SetValue(p, i);
                }
            }

            // The 20 is fixed here regardless of the arguments, so the writer's arriIntParam must
            // hold exactly 20 values for the doubles after it to line up.
            arriIntParam = new int[20];
            for (int i = 0; i < 20; i++)
            {
                arriIntParam.SetValue(br.ReadInt32(), i);
            }

            arrdRealParam = new double[20 + 12 * iInParamNum];
            for (int i = 0; i < 20 + 12 * iInParamNum; i++)
            {
                arrdRealParam.SetValue((double)br.ReadDouble(), i);
            }

            return this;
        }
    }
}
