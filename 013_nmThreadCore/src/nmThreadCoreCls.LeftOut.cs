// A member of nmThreadCoreCls that its callers use (035) and that stands only in a version of its files
// left out of the build (nmThreadCoreCls.3.cs, whose other members repeat built ones). Built here as it
// stands there.
using nmProjInfo;

namespace nmThreadCore
{
    public partial class nmThreadCoreCls
    {
        // from nmThreadCoreCls.3.cs
        public bool GenerateTmpToSendInFile(nmModelInfo m, nmDataFileInfo f, string filePath)
        {
            return m_ProjInfo.GenerateTmpToSendInFile(m, f, WindowOwner, m_Log, ParamValueTruncated, filePath);
        }
    }
}
