// The overload of nmProjInfoHelper.GetParamsDictionary that nmProjInfoCls.HasProjectChanged
// (nmProjInfoCls.Comparison.cs) calls by its parameter names.
using System.Collections.Generic;

namespace nmProjInfo
{
    public partial class nmProjInfoHelper
    {
        /// <summary>
        /// The parameters of the models' files keyed by ID (or by RefID with useRefID): every parameter
        /// of the input files (transfer and text ones among them), the output parameters of their own,
        /// and the output parameters that an array gives (its statistics: DataSource is the array).
        /// Duplicate keys throw.
        /// </summary>
        public static Dictionary<uint, nmFileParamInfo> GetParamsDictionary(nmProjInfoCls nmProj, bool inDatFileParams, bool outDatFileParams, bool outDatFileArrays, bool useRefID)
        {
            Dictionary<uint, nmFileParamInfo> dict = new Dictionary<uint, nmFileParamInfo>();
            foreach (nmModelInfo nmmi in nmProj.Models)
            {
                if (inDatFileParams)
                    foreach (nmDataFileInfo ndfi in nmmi.InFiles)
                        foreach (nmFileParamInfo fpi in ndfi.Params)
                            dict.Add(useRefID ? fpi.RefID : fpi.ID, fpi);
                foreach (nmDataFileInfo ndfi in nmmi.OutFiles)
                    foreach (nmFileParamInfo fpi in ndfi.Params)
                        if (0 == fpi.DataSource ? outDatFileParams : outDatFileArrays)
                            dict.Add(useRefID ? fpi.RefID : fpi.ID, fpi);
            }
            return dict;
        }
    }
}
