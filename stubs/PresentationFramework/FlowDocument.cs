// Stand-in for WPF's System.Windows.Documents.FlowDocument (PresentationFramework) under Mono: the type that the
// signatures name; its paragraphs and text are in Documents.cs (the project report builds and reads one).
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows.Documents
{
    public partial class FlowDocument
    {
    }
}
