namespace nmTextView.DescrFileHandler
{
    /// <summary>
    /// The namespace that 028 (nmProjSettingsAuto.6.cs) imports; no type of it is used in the tree.
    /// </summary>
    internal static class DescrFileHandlerNamespace
    {
    }
}
