// Stand-in for WPF's System.Windows.Documents.FlowDocument (PresentationFramework) under Mono: only the type, so that
// the signatures that name it resolve; nothing calls it in the jobs that run under Mono.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows.Documents
{
    public class FlowDocument
    {
    }
}
