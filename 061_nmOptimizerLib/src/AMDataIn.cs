/*
 * Reads and writes one value per analysis input. Each value is stored as an int ID, followed by a
 * double only when the definition at the same index has a nonzero input type. Reading and writing
 * must use the same definition array, so both sides agree on the layout.
 */
using System;
using System.IO;

using COMNtwrkHlprLibLib;

namespace nmOptimizerLib
{
    [Serializable]
    public struct AMDataIn
    {
        public AMAnInVal[] arrAnInVal;

        public void ReadFromStream(BinaryReader br,
            AnalysisInputDef[] arrAIDef, int iAnalysisInputsCol)
        {
            this.arrAnInVal = new AMAnInVal[iAnalysisInputsCol];

            for (int j = 0; j < iAnalysisInputsCol; j++)
            {
                AMAnInVal aMAnInVal;

                aMAnInVal = new AMAnInVal();

                aMAnInVal.iID = br.ReadInt32();
                // With input type 0 no double is read, so dVal keeps whatever the new instance
                // holds.
                if (arrAIDef[j].iAnalysisInputType != 0)
                {
                    aMAnInVal.dVal = br.ReadDouble();
                }

                this.arrAnInVal.SetValue(aMAnInVal, j);
            }
        }

        public void WriteToStream(BinaryWriter bw,
            AnalysisInputDef[] arrAIDef)
        {            
            for (int j = 0; j < this.arrAnInVal.Length; j++)
            {
                bw.Write(this.arrAnInVal[j].iID);
                if (arrAIDef[j].iAnalysisInputType != 0)
                {
                    bw.Write(this.arrAnInVal[j].dVal);
                }
            }
        }
    }         
}
