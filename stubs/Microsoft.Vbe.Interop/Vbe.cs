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
        public VBComponents VBComponents { get; } = new VBComponents();
    }

    public enum vbext_ComponentType { vbext_ct_StdModule = 1, vbext_ct_ClassModule = 2, vbext_ct_MSForm = 3, vbext_ct_Document = 100 }

    public enum vbext_ProcKind { vbext_pk_Proc = 0 }

    /// <summary>The modules of a project; Item is 1-based.</summary>
    public class VBComponents
    {
        readonly List<VBComponent> _all = new List<VBComponent>();
        public int Count { get { return _all.Count; } }
        public VBComponent Item(object index) { return _all[System.Convert.ToInt32(index) - 1]; }
        /// <summary>Adds a standard module holding one procedure per macro name.</summary>
        public void AddModule(string name, IEnumerable<string> macros) { _all.Add(new VBComponent(name, vbext_ComponentType.vbext_ct_StdModule, new CodeModule(macros))); }
    }

    public class VBComponent
    {
        public VBComponent(string name, vbext_ComponentType type, CodeModule code) { Name = name; Type = type; CodeModule = code; }
        public string Name { get; }
        public vbext_ComponentType Type { get; }
        public CodeModule CodeModule { get; }
        public override string ToString() { return Name; }
    }

    /// <summary>The code of a module: no declaration lines, then each procedure on three lines (Sub, body, End Sub).</summary>
    public class CodeModule
    {
        readonly List<string> _procs;
        public CodeModule(IEnumerable<string> procs) { _procs = new List<string>(procs); }
        public int CountOfDeclarationLines { get { return 0; } }
        public int CountOfLines { get { return _procs.Count * 3; } }
        public string get_ProcOfLine(int Line, out vbext_ProcKind ProcKind) { ProcKind = vbext_ProcKind.vbext_pk_Proc; return _procs[(Line - 1) / 3]; }
        public int get_ProcCountLines(string ProcName, vbext_ProcKind ProcKind) { return 3; }
    }
}
