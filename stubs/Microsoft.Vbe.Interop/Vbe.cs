// Stand-in for Microsoft.Vbe.Interop, the VBA extensibility interop of Office (a host reached through
// COM); not the VBA editor. Only the members that the callers use: the macro projects of the open
// stand-in workbooks.
using System.Collections.Generic;

namespace Microsoft.Vbe.Interop
{
    public class VBE
    {
        public VBE(VBProjects projects) { VBProjects = projects; }
        public VBProjects VBProjects { get; }
    }

    public class VBProjects
    {
        readonly ICollection<VBProject> _all;
        public VBProjects(ICollection<VBProject> all) { _all = all; }
        public int Count { get { return _all.Count; } }
    }

    public class VBProject
    {
        public VBProject(VBE vbe) { VBE = vbe; }
        public VBE VBE { get; }
    }
}
